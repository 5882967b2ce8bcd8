/*
 * Builds the autopay page in code. It registers converters and styles in the page's resources,
 * then stacks an empty-state label above a pull-to-refresh ListView whose cells come from
 * AutopayTemplate, with a busy indicator overlaid in the same grid row. The template's
 * parentValues ends with the page, so cell lookups reach these page resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Convertors;
using JalneTo.MarkupExtensions;

namespace JalneTo.View.Autopay
{
    public partial class AutopayView : ContentPage
    {
        private AutopayView autopayView;
        private StackLayout parentStack;
        private Grid parentGrid;
        private StackLayout outerStack;
        private ListView autopayList;

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("inverseBool", new InverseBoolConverter());
            resources.Add("isContentExists", new BoolContentExistsConverter());
            resources.Add("isAutopayRunDateExists", new IsAutopayRunDateExistsConverter());
            resources.Add("inverseIsAutopayRunDateExists", new InverseIsAutopayRunDateExistsConverter());
            resources.Add("dateTimeConverter", new DateTimeConverter());
            resources.Add("boolIsAutopayCreated", new BoolIsAutopayCreatedConverter());
            resources.Add("amountFormatConverter", new AmountFormatConverter());
            resources.Add("smallLabelFontSize", 13d);
            resources.Add("autopayDetailsRowHeight", 70d);

            var stackLayoutSpacing = new OnPlatform<double>();
            stackLayoutSpacing.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "6" });
            stackLayoutSpacing.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "0" });
            resources.Add("stackLayoutSpacing", stackLayoutSpacing);

            var listViewContentSpacing = new OnPlatform<double>();
            listViewContentSpacing.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "6" });
            listViewContentSpacing.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "3" });
            resources.Add("listViewContentSpacing", listViewContentSpacing);

            var stackLayoutStyle = new Style(typeof(StackLayout));
            stackLayoutStyle.Setters.Add(new Setter
            {
                Property = StackLayout.SpacingProperty,
                Value = FindStaticResource("stackLayoutSpacing")
            });
            resources.Add(stackLayoutStyle);

            var listViewFrameStyle = new Style(typeof(Frame));
            listViewFrameStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = new Color(1.0, 1.0, 1.0, 1.0)
            });
            listViewFrameStyle.Setters.Add(new Setter
            {
                Property = global::Xamarin.Forms.View.HorizontalOptionsProperty,
                Value = LayoutOptions.FillAndExpand
            });
            listViewFrameStyle.Setters.Add(new Setter
            {
                Property = global::Xamarin.Forms.View.VerticalOptionsProperty,
                Value = LayoutOptions.FillAndExpand
            });
            resources.Add("listViewFrame", listViewFrameStyle);

            autopayView = this;
            Title = Translate("AutopayListingPageTitle");
            NavigationPage.SetBackButtonTitle(this, "");
            BackgroundColor = new Color(0.9607843160629272, 0.9607843160629272, 0.9607843160629272, 1.0);

            parentStack = new StackLayout
            {
                StyleId = "parentStack",
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.WhiteSmoke
            };

            parentGrid = new Grid
            {
                StyleId = "parentGrid",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            parentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            outerStack = new StackLayout
            {
                StyleId = "outerStack",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(outerStack, 0);

            var noAutopaysAvailableLabel = new Label
            {
                Text = Translate("NoAutopaysAvailable"),
                Style = (Style)FindStaticResource("noAvailableLabel")
            };
            noAutopaysAvailableLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmpty"));
            outerStack.Children.Add(noAutopaysAvailableLabel);

            autopayList = new ListView
            {
                StyleId = "autopayList",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                BackgroundColor = Color.WhiteSmoke
            };
            autopayList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("UserAutopaysList"));
            autopayList.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshAutopaysListcommand"));
            autopayList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            autopayList.ItemTapped += autopayList_ItemTapped;
            autopayList.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: outerStack));

            var itemTemplateProvider = new AutopayTemplate();
            itemTemplateProvider.root = this;
            var autopayItemTemplate = new DataTemplate(itemTemplateProvider.LoadDataTemplate);
            itemTemplateProvider.parentValues = new object[]
            {
                autopayItemTemplate,
                autopayList,
                outerStack,
                parentGrid,
                parentStack,
                this
            };
            autopayList.ItemTemplate = autopayItemTemplate;
            outerStack.Children.Add(autopayList);
            parentGrid.Children.Add(outerStack);

            var activityIndicator = new ActivityIndicator
            {
                Style = (Style)FindStaticResource("activityIndicator")
            };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            parentGrid.Children.Add(activityIndicator);

            parentStack.Children.Add(parentGrid);
            Content = parentStack;
        }

        private static string Translate(string key)
        {
            // Passes a null service provider.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Looks in this page's resources first, then falls back to the application-wide
        /// dictionary, which throws KeyNotFoundException if the key exists in neither.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
