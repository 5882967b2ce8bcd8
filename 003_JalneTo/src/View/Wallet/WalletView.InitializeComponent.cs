/*
 * Builds the wallet page in code: page resources with card and bank styles, a two-column tab
 * strip, and two copies of each payment list, one shown when IsSmallDevice is true and one when it
 * is false. IsCardsShow drives the tabs: each tab has an active and an inactive header bound to
 * opposite values, so true highlights cards and shows the card lists, while false does the same
 * for banking. All four lists come from CreatePaymentList and differ only in item path, tap
 * handler and template. Each template's parentValues runs from its own list out to the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Convertors;
using JalneTo.MarkupExtensions;
using JalneTo.View.UserControls;
using FormsView = Xamarin.Forms.View;

namespace JalneTo.View.Wallet
{
    public partial class WalletView : ContentPage
    {
        /// <summary>
        /// Grey used for the label of whichever tab is not selected.
        /// </summary>
        private static readonly Color InactiveTabColor = Color.FromHex("#a6a6a6");
        /// <summary>
        /// Shared by the account-number and routing-number label and value styles.
        /// </summary>
        private static readonly Color AccountTextColor = Color.FromHex("#585858");

        /// <summary>
        /// Resources are filled before any layout is built, because FindStaticResource and the cell
        /// templates read them; the double cast on OnPlatform fixes bankingStackHeight at 80 when
        /// this runs.
        /// </summary>
        private void InitializeComponent()
        {
            var inverseBool = new InverseBoolConverter();

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("inverseBool", inverseBool);
            resources.Add("cardTypeBackgroundImageConverter", new CardTypeBackgroundImageConverter());
            resources.Add("cardTypeLogoConverter", new CardTypeLogoConverter());
            resources.Add("cardExpirationMonthConverter", new CardExpirationMonthConverter());
            resources.Add("cardExpirationYearConverter", new CardExpirationYearConverter());
            resources.Add("bankingStackHeight", (double)new OnPlatform<double> { iOS = 80d, Android = 80d });
            resources.Add(new Style(typeof(StackLayout))
            {
                Setters = { new Setter { Property = StackLayout.SpacingProperty, Value = 0d } }
            });
            resources.Add("cardTypeBackgroundImage", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = FormsView.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = FormsView.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFill }
                }
            });
            resources.Add("cardNumberTextStack", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 5d },
                    new Setter { Property = FormsView.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                    new Setter { Property = FormsView.VerticalOptionsProperty, Value = LayoutOptions.EndAndExpand }
                }
            });
            resources.Add("cardNumberText", new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.White } }
            });
            resources.Add("expireDateOuterStack", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                    new Setter { Property = FormsView.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 6d }
                }
            });
            resources.Add("expireDateStack", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 0d },
                    new Setter { Property = FormsView.VerticalOptionsProperty, Value = LayoutOptions.Start }
                }
            });
            resources.Add("expireLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.White },
                    new Setter { Property = Label.FontSizeProperty, Value = 8d },
                    new Setter { Property = FormsView.MarginProperty, Value = new Thickness(0, 2, 0, 0) }
                }
            });
            resources.Add("expireDateLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.White },
                    new Setter { Property = Label.FontSizeProperty, Value = 12d }
                }
            });
            resources.Add("listViewStackLayout", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = FormsView.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = FormsView.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 0d }
                }
            });
            resources.Add("bankingBackgroundImage", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = FormsView.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = FormsView.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFill }
                }
            });
            resources.Add("bankingBackgroundImage1", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = FormsView.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = FormsView.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Image.AspectProperty, Value = Aspect.Fill }
                }
            });
            resources.Add("bankNameLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = FindStaticResource("smallButtonFontSize") },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#1d68b2") },
                    new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap },
                    new Setter { Property = FormsView.MarginProperty, Value = new Thickness(0, 0, 45, 0) }
                }
            });
            resources.Add("accNoLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = AccountTextColor },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            });
            resources.Add("accNoValue", new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.TextColorProperty, Value = AccountTextColor } }
            });
            resources.Add("rountingNoLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = AccountTextColor },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            });
            resources.Add("rountingNoValue", new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.TextColorProperty, Value = AccountTextColor } }
            });

            Title = Translate("TabPageXpressWalletTitle");
            NavigationPage.SetBackButtonTitle(this, "");

            var brandColor = (Color)FindStaticResource("brandBackgroundColor");

            var rootGrid = new Grid();
            var mainStack = new StackLayout();

            var tabsStack = new StackLayout();
            var tabsGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(67) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var bankingTab = new StackLayout { GestureRecognizers = { CreateTap("ShowBankingCommand") } };
            Grid.SetColumn(bankingTab, 0);
            Grid.SetRow(bankingTab, 0);

            var bankingInactive = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            bankingInactive.SetBinding(VisualElement.IsVisibleProperty, "IsCardsShow");
            bankingInactive.Children.Add(CreateTabHeader("JalneTo.Images.bank_gray.png", "TabLabelTextBanking", InactiveTabColor));
            bankingTab.Children.Add(bankingInactive);

            var bankingActive = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            bankingActive.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCardsShow", converter: inverseBool));
            bankingActive.Children.Add(CreateTabHeader("JalneTo.Images.bank_blue.png", "TabLabelTextBanking", brandColor));
            bankingActive.Children.Add(CreateTabIndicator(brandColor));
            bankingTab.Children.Add(bankingActive);
            tabsGrid.Children.Add(bankingTab);

            var cardsTab = new StackLayout { GestureRecognizers = { CreateTap("ShowCardsCommand") } };
            Grid.SetColumn(cardsTab, 1);
            Grid.SetRow(cardsTab, 0);

            var cardsActive = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            cardsActive.SetBinding(VisualElement.IsVisibleProperty, "IsCardsShow");
            cardsActive.Children.Add(CreateTabHeader("JalneTo.Images.card_blue.png", "TabLabelTextCards", brandColor));
            cardsActive.Children.Add(CreateTabIndicator(brandColor));
            cardsTab.Children.Add(cardsActive);

            var cardsInactive = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            cardsInactive.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCardsShow", converter: inverseBool));
            cardsInactive.Children.Add(CreateTabHeader("JalneTo.Images.card_gray.png", "TabLabelTextCards", InactiveTabColor));
            cardsTab.Children.Add(cardsInactive);
            tabsGrid.Children.Add(cardsTab);

            tabsStack.Children.Add(tabsGrid);
            mainStack.Children.Add(tabsStack);

            var smallDeviceStack = new StackLayout { Padding = new Thickness(0, 1, 0, 0) };
            smallDeviceStack.SetBinding(VisualElement.IsVisibleProperty, "IsSmallDevice");

            var smallCardsStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            smallCardsStack.SetBinding(VisualElement.IsVisibleProperty, "IsCardsShow");
            smallCardsStack.Children.Add(CreateEmptyLabel("NoCardsAvailable", "IsCardEmpty"));
            var smallCardsTemplate = new SmallCardsTemplate { root = this };
            var smallCardsList = CreatePaymentList("UserPaymentMethods.CardDetails", lstCards_ItemTapped, smallCardsTemplate.LoadDataTemplate);
            smallCardsList.VerticalOptions = LayoutOptions.FillAndExpand;
            smallCardsTemplate.parentValues = new object[] { smallCardsList.ItemTemplate, smallCardsList, smallCardsStack, smallDeviceStack, mainStack, rootGrid, this };
            smallCardsStack.Children.Add(smallCardsList);
            smallDeviceStack.Children.Add(smallCardsStack);

            var smallBanksStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0, 7, 0, 0)
            };
            smallBanksStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCardsShow", converter: inverseBool));
            smallBanksStack.Children.Add(CreateEmptyLabel("NoBankingAvailable", "IsBankEmpty"));
            var smallBanksTemplate = new SmallBankDetailsTemplate { root = this };
            var smallBanksList = CreatePaymentList("UserPaymentMethods.BankDetails", lstBankDetails_ItemTapped, smallBanksTemplate.LoadDataTemplate);
            smallBanksTemplate.parentValues = new object[] { smallBanksList.ItemTemplate, smallBanksList, smallBanksStack, smallDeviceStack, mainStack, rootGrid, this };
            smallBanksStack.Children.Add(smallBanksList);
            smallDeviceStack.Children.Add(smallBanksStack);
            mainStack.Children.Add(smallDeviceStack);

            var deviceStack = new StackLayout { Padding = new Thickness(0, 1, 0, 0) };
            deviceStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSmallDevice", converter: inverseBool));

            var cardsStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            cardsStack.SetBinding(VisualElement.IsVisibleProperty, "IsCardsShow");
            cardsStack.Children.Add(CreateEmptyLabel("NoCardsAvailable", "IsCardEmpty"));
            var cardsTemplate = new CardsTemplate { root = this };
            var cardsList = CreatePaymentList("UserPaymentMethods.CardDetails", lstCards_ItemTapped, cardsTemplate.LoadDataTemplate);
            cardsList.Margin = new Thickness(0, 25, 0, 0);
            cardsList.VerticalOptions = LayoutOptions.FillAndExpand;
            cardsTemplate.parentValues = new object[] { cardsList.ItemTemplate, cardsList, cardsStack, deviceStack, mainStack, rootGrid, this };
            cardsStack.Children.Add(cardsList);
            deviceStack.Children.Add(cardsStack);

            var banksStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0, 7, 0, 0)
            };
            banksStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCardsShow", converter: inverseBool));
            banksStack.Children.Add(CreateEmptyLabel("NoBankingAvailable", "IsBankEmpty"));
            var banksTemplate = new BankDetailsTemplate { root = this };
            var banksList = CreatePaymentList("UserPaymentMethods.BankDetails", lstBankDetails_ItemTapped, banksTemplate.LoadDataTemplate);
            banksList.Margin = new Thickness(0, 25, 0, 0);
            banksTemplate.parentValues = new object[] { banksList.ItemTemplate, banksList, banksStack, deviceStack, mainStack, rootGrid, this };
            banksStack.Children.Add(banksList);
            deviceStack.Children.Add(banksStack);
            mainStack.Children.Add(deviceStack);

            var addMethodStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 280,
                Margin = new Thickness(0, 20)
            };
            var addMethodButton = new UcRoundedButton();
            addMethodButton.SetBinding(BindingContextProperty, "UcRoundedAddMethod");
            addMethodStack.Children.Add(addMethodButton);
            mainStack.Children.Add(addMethodStack);
            rootGrid.Children.Add(mainStack);

            var busyIndicator = new ActivityIndicator();
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            busyIndicator.Style = (Style)FindStaticResource("activityIndicator");
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        /// <summary>
        /// Looks in the page's own dictionary first and falls back to the application dictionary; a
        /// key missing from both throws from the indexer rather than returning null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // Resources is assigned before any style is built, so page-level keys such as
            // "inverseBool" resolve here; only shared keys reach the application lookup.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // ProvideValue is called with a null service provider, so the extension must not rely
            // on one.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static ImageSource EmbeddedImageSource(string resourceId)
        {
            // Like Translate, this calls ProvideValue with a null service provider.
            return (ImageSource)((IMarkupExtension)new EmbeddedImage { ResourceId = resourceId }).ProvideValue(null);
        }

        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // Resolves against the tab's inherited BindingContext and sets no command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        /// <summary>
        /// Stacks an icon above a label; each tab calls it twice with a gray or brand color, so the
        /// color is fixed rather than bound.
        /// </summary>
        private static StackLayout CreateTabHeader(string imageResourceId, string textKey, Color textColor)
        {
            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 10)
            };
            header.Children.Add(new Image { Source = EmbeddedImageSource(imageResourceId) });
            header.Children.Add(new Label
            {
                Text = Translate(textKey),
                TextColor = textColor,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            });
            return header;
        }

        /// <summary>
        /// A 4-unit bar under the active tab header; only active tabs add it.
        /// </summary>
        private static BoxView CreateTabIndicator(Color color)
        {
            return new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 4,
                Color = color
            };
        }

        /// <summary>
        /// The label shows only while the given view-model flag is true and sits above its list,
        /// which stays in the layout.
        /// </summary>
        private Label CreateEmptyLabel(string textKey, string visibilityPath)
        {
            var label = new Label { Text = Translate(textKey) };
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            label.Style = (Style)FindStaticResource("noAvailableLabel");
            return label;
        }

        /// <summary>
        /// Both tabs, on small and regular layouts, share this setup so refresh binds to the same
        /// "RefreshWalletListcommand" and "IsRefreshing" paths; the template is rebuilt per cell
        /// through loadTemplate.
        /// </summary>
        private static ListView CreatePaymentList(string itemsPath, EventHandler<ItemTappedEventArgs> itemTapped, Func<object> loadTemplate)
        {
            // RecycleElement reuses cells across items, so templates must take everything from the
            // binding context rather than from per-cell state.
            var list = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HorizontalOptions = LayoutOptions.Center,
                IsPullToRefreshEnabled = true
            };
            // A dotted path such as "UserPaymentMethods.CardDetails" reaches into a property of
            // the view model.
            list.SetBinding(ItemsView<Cell>.ItemsSourceProperty, itemsPath);
            list.ItemTapped += itemTapped;
            list.SetBinding(ListView.RefreshCommandProperty, "RefreshWalletListcommand");
            list.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            // The DataTemplate calls loadTemplate for each cell, so callers must set the
            // template's parentValues after this returns and before the list first renders.
            list.ItemTemplate = new DataTemplate(loadTemplate);
            return list;
        }
    }
}
