/*
 * Builds, in code, the list cell that shows one account on the accounts page, together with three
 * small helpers for resources, translated text and per-platform values. The cell is a Frame
 * holding a horizontal row, with a details column on the left and a payment column on the right.
 * Labels, switches and visibility bind to properties of the list item, which is the cell's
 * BindingContext. Taps and the pay button bind instead to commands on the page's own
 * BindingContext and pass the item as the command parameter. Styles, spacing and converters all
 * come from FindResource, so those resource keys must exist before a cell is created.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Convertors;
using JalneTo.MarkupExtensions;
using JalneTo.Utility;


namespace JalneTo.View.Accounts
{
    public partial class AccountsView : ContentPage
    {
        /// <summary>
        /// Creates a new ViewCell with a fresh control tree on each call and attaches every binding
        /// before returning it. Each FindResource result is cast straight to Style, double or
        /// IValueConverter, so a missing key either yields null or makes the cast throw.
        /// </summary>
        private ViewCell CreateAccountCell()
        {
            // PlatformValue picks the first Thickness on Android and the second on iOS. For
            // example, the Android margin (10, 7.5) means 10 left and right and 7.5 top and
            // bottom. The iOS margin (10, 10, 10, 0) has no bottom margin.
            var frame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = PlatformValue(new Thickness(10, 7.5), new Thickness(10, 10, 10, 0)),
                Padding = PlatformValue(new Thickness(15, 10, 5, 0), new Thickness(15, 10, 10, 15))
            };
            // The background colour comes from the item's IsUtilityType flag, passed through the
            // boolToColorConverter resource.
            frame.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("IsUtilityType", converter: (IValueConverter)FindResource("boolToColorConverter")));

            // The horizontal root holds detailsRow first and paymentLayout second, so the details
            // sit on the left and the payment column on the right.
            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = (double)FindResource("listViewContentSpacing"),
                Orientation = StackOrientation.Horizontal
            };
            // A tap anywhere on the root layout runs the page's AccountDetailsCommand, unless a
            // more specific recognizer further in handles the tap.
            var accountDetailsGesture = new TapGestureRecognizer { StyleId = "accountDetailsGesture" };
            // Because the source is the page, the path BindingContext.AccountDetailsCommand
            // resolves against the page's view model and not against the list item.
            accountDetailsGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.AccountDetailsCommand", source: this));
            // The "." path passes the cell's own BindingContext, which is the account item, as the
            // command parameter.
            accountDetailsGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            rootLayout.GestureRecognizers.Add(accountDetailsGesture);

            var detailsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Vertical stack of rows: name, account number, address, due date, bill type, autopay,
            // paperless and the no-bill message.
            var detailsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = (double)FindResource("listViewContentSpacing")
            };

            var entityNameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindResource("listViewHeaderLabel")
            };
            // Tail truncation keeps a long EntityName on one line, ending in an ellipsis, so it
            // does not push the other rows down.
            entityNameLabel.SetBinding(Label.TextProperty, "EntityName");
            detailsLayout.Children.Add(entityNameLabel);

            var accountNumberLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = (double)FindResource("listViewContentSpacing")
            };
            accountNumberLayout.Children.Add(new Label
            {
                Style = (Style)FindResource("listCaptionLabel"),
                Text = Translate("LabelTextAccountNumberWithColon")
            });
            var accountTextLabel = new Label { Style = (Style)FindResource("listDetailsLabel") };
            accountTextLabel.SetBinding(Label.TextProperty, "AccountText");
            accountNumberLayout.Children.Add(accountTextLabel);
            detailsLayout.Children.Add(accountNumberLayout);

            var addressLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = (double)FindResource("listViewContentSpacing"),
                Margin = new Thickness(0, 5)
            };
            // The address row's visibility depends on EbillId through isEBillExistsConverter. The
            // due date, bill type, separator and payment column use the same binding.
            addressLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EbillId", converter: (IValueConverter)FindResource("isEBillExistsConverter")));
            var addressCaptionLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            // The fixed 100-unit caption width lines up the address value, whatever the translated
            // caption's length.
            addressCaptionLayout.Children.Add(new Label
            {
                Style = (Style)FindResource("listCaptionLabel"),
                Text = Translate("LabelTextAddressWithColon"),
                WidthRequest = 100,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
            addressLayout.Children.Add(addressCaptionLayout);
            var addressValueLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            var serviceAddressLabel = new Label
            {
                Style = (Style)FindResource("listDetailsLabel"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            serviceAddressLabel.SetBinding(Label.TextProperty, "ServiceAddress");
            addressValueLayout.Children.Add(serviceAddressLabel);
            addressLayout.Children.Add(addressValueLayout);
            detailsLayout.Children.Add(addressLayout);

            var dueDateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = (double)FindResource("listViewContentSpacing"),
                Margin = new Thickness(0, 5)
            };
            // Same EbillId rule as the address row, so the due date shows and hides together with
            // it.
            dueDateLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EbillId", converter: (IValueConverter)FindResource("isEBillExistsConverter")));
            var dueDateCaptionLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            dueDateCaptionLayout.Children.Add(new Label
            {
                Style = (Style)FindResource("listCaptionLabel"),
                Text = Translate("LabelTextDueDateWithColon"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
            dueDateLayout.Children.Add(dueDateCaptionLayout);
            var dueDateValueLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            var dueDateLabel = new Label
            {
                Style = (Style)FindResource("listDetailsLabel"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            dueDateLabel.SetBinding(Label.TextProperty, "DueDate");
            dueDateValueLayout.Children.Add(dueDateLabel);
            dueDateLayout.Children.Add(dueDateValueLayout);
            detailsLayout.Children.Add(dueDateLayout);

            var billTypeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Spacing = (double)FindResource("listViewContentSpacing")
            };
            billTypeLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EbillId", converter: (IValueConverter)FindResource("isEBillExistsConverter")));
            billTypeLayout.Children.Add(new Label
            {
                Style = (Style)FindResource("listCaptionLabel"),
                Text = Translate("LabelTextBillTypeWithColon")
            });
            var billTypeLabel = new Label { Style = (Style)FindResource("listDetailsLabel") };
            // The bill type text is taken from the ConfPaymentType property.
            billTypeLabel.SetBinding(Label.TextProperty, "ConfPaymentType");
            billTypeLayout.Children.Add(billTypeLabel);
            detailsLayout.Children.Add(billTypeLayout);

            // Shown only when IsController is true. The inner autopayLayout also needs
            // EnableAutopay, so both flags must be true for the autopay row to appear.
            var autopayContainer = new StackLayout { WidthRequest = 400 };
            autopayContainer.SetBinding(VisualElement.IsVisibleProperty, "IsController");
            var autopayLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Spacing = (double)FindResource("listViewContentSpacing")
            };
            autopayLayout.SetBinding(VisualElement.IsVisibleProperty, "EnableAutopay");
            // Enabled only when IsUtilityType is true, so taps on the autopay switch area work
            // only for utility accounts.
            autopayLayout.SetBinding(VisualElement.IsEnabledProperty, "IsUtilityType");
            var autopayGrid = new Grid();
            // Star widths are relative. A 100* column beside a 200* column gets one third of the
            // width. For example, in 300 units of width the caption gets 100 and the switch area
            // gets 200.
            autopayGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            autopayGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200, GridUnitType.Star) });
            autopayGrid.Children.Add(new Label
            {
                Style = (Style)FindResource("AcclistDetailsLabel"),
                VerticalTextAlignment = TextAlignment.Center,
                Text = Translate("LabelTextAutopay")
            }, 0, 0);
            var autopaySwitchLayout = new StackLayout
            {
                WidthRequest = 200,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 5, 0, 0)
            };
            // A tap on the switch area runs ConfigureAutopayCommand with the item, rather than
            // toggling AutoPayIsActive directly.
            var configureAutopayGetsure = new TapGestureRecognizer { StyleId = "configureAutopayGetsure" };
            configureAutopayGetsure.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ConfigureAutopayCommand", source: this));
            configureAutopayGetsure.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            autopaySwitchLayout.GestureRecognizers.Add(configureAutopayGetsure);
            // The holder is created disabled, and the switch inside only shows AutoPayIsActive
            // through its binding. Changing the setting goes through the gesture recognizer on
            // autopaySwitchLayout.
            var autopaySwitchHolder = new StackLayout
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var autopaySwitch = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                Scale = PlatformValue(1d, 0.7)
            };
            autopaySwitch.SetBinding(Switch.IsToggledProperty, "AutoPayIsActive");
            autopaySwitchHolder.Children.Add(autopaySwitch);
            autopaySwitchLayout.Children.Add(autopaySwitchHolder);
            var autopayRunDateLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                Style = (Style)FindResource("AcclistDetailsLabel"),
                WidthRequest = 100,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The run date text is bound to AutopayRunDate. The next binding shows it only while
            // AutoPayIsActive is true.
            autopayRunDateLabel.SetBinding(Label.TextProperty, "AutopayRunDate");
            autopayRunDateLabel.SetBinding(VisualElement.IsVisibleProperty, "AutoPayIsActive");
            autopaySwitchLayout.Children.Add(autopayRunDateLabel);
            // Grid.Children.Add(view, column, row) places the switch area in column 1 of row 0,
            // beside the caption in column 0.
            autopayGrid.Children.Add(autopaySwitchLayout, 1, 0);
            autopayLayout.Children.Add(autopayGrid);
            autopayContainer.Children.Add(autopayLayout);
            detailsLayout.Children.Add(autopayContainer);

            var paperlessLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Spacing = (double)FindResource("listViewContentSpacing")
            };
            // The paperless row is shown when EntityAllowPaperless is true and enabled only for
            // utility accounts, following the same pattern as autopay.
            paperlessLayout.SetBinding(VisualElement.IsVisibleProperty, "EntityAllowPaperless");
            paperlessLayout.SetBinding(VisualElement.IsEnabledProperty, "IsUtilityType");
            var paperlessGrid = new Grid();
            // Two plain Star columns split the width evenly: half for the caption and half for the
            // switch.
            paperlessGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            paperlessGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            paperlessGrid.Children.Add(new Label
            {
                Style = (Style)FindResource("AcclistDetailsLabel"),
                WidthRequest = 102,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Translate("LabelTextPaperless")
            }, 0, 0);
            var paperlessSwitchLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("accountpaperless")
            };
            // A tap runs ConfigurePaperlessCommand with the item. The switch holder below is
            // disabled in the same way as the autopay one.
            var configurePaperlessGetsure = new TapGestureRecognizer { StyleId = "configurePaperlessGetsure" };
            configurePaperlessGetsure.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ConfigurePaperlessCommand", source: this));
            configurePaperlessGetsure.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            paperlessSwitchLayout.GestureRecognizers.Add(configurePaperlessGetsure);
            var paperlessSwitchHolder = new StackLayout
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var paperlessSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                Scale = PlatformValue(1d, 0.7)
            };
            // The switch shows the item's Paperless value through its binding.
            paperlessSwitch.SetBinding(Switch.IsToggledProperty, "Paperless");
            paperlessSwitchHolder.Children.Add(paperlessSwitch);
            paperlessSwitchLayout.Children.Add(paperlessSwitchHolder);
            paperlessGrid.Children.Add(paperlessSwitchLayout, 1, 0);
            paperlessLayout.Children.Add(paperlessGrid);
            detailsLayout.Children.Add(paperlessLayout);

            var noBillLabel = new Label
            {
                Text = Translate("ErrorLabelTextNoBillFound"),
                Style = (Style)FindResource("listCaptionLabel"),
                Margin = new Thickness(0, 15),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // This binds to EbillId through inverseIsEBillExistsConverter instead of
            // isEBillExistsConverter, the converter every bill-detail section uses.
            noBillLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EbillId", converter: (IValueConverter)FindResource("inverseIsEBillExistsConverter")));
            detailsLayout.Children.Add(noBillLabel);
            detailsRow.Children.Add(detailsLayout);

            // The 0.5-unit-wide BoxView, filling vertically, draws a thin vertical divider at the
            // right end of detailsRow, next to the payment column.
            var separator = new BoxView
            {
                Color = Color.LightGray,
                Margin = new Thickness(0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5,
                HorizontalOptions = LayoutOptions.End
            };
            separator.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EbillId", converter: (IValueConverter)FindResource("isEBillExistsConverter")));
            detailsRow.Children.Add(separator);
            rootLayout.Children.Add(detailsRow);

            // Right-hand column with the amount due and the pay button, shown under the same
            // EbillId rule as the bill details.
            var paymentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            paymentLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EbillId", converter: (IValueConverter)FindResource("isEBillExistsConverter")));

            var amountLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0
            };
            // The amount row's visibility is bound directly to AmountDueCalculated, with no
            // converter.
            amountLayout.SetBinding(VisualElement.IsVisibleProperty, "AmountDueCalculated");
            var amountDueLabel = new Label
            {
                Style = (Style)FindResource("listDetailsLabel"),
                TextColor = Color.FromRgb(40, 185, 77),
                MinimumWidthRequest = 80
            };
            // The AmountDue value is formatted for display by the amountFormatConverter resource.
            amountDueLabel.SetBinding(Label.TextProperty,
                new Binding("AmountDue", converter: (IValueConverter)FindResource("amountFormatConverter")));
            amountLayout.Children.Add(amountDueLabel);
            paymentLayout.Children.Add(amountLayout);

            var payNowLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 40
            };
            var btnPayNow = new Button
            {
                StyleId = "btnPayNow",
                Text = Translate("ButtonTitlePayNow"),
                HeightRequest = 40,
                Style = (Style)FindResource("buttonStyle"),
                HorizontalOptions = LayoutOptions.End
            };
            // The pay button is shown only for items whose IsUtilityType is true.
            btnPayNow.SetBinding(VisualElement.IsVisibleProperty, "IsUtilityType");
            // Like the gesture commands, PayNowCommand is read from the page's BindingContext, and
            // "." passes the account item as the parameter.
            btnPayNow.SetBinding(Button.CommandProperty, new Binding("BindingContext.PayNowCommand", source: this));
            btnPayNow.SetBinding(Button.CommandParameterProperty, ".");
            payNowLayout.Children.Add(btnPayNow);
            paymentLayout.Children.Add(payNowLayout);
            rootLayout.Children.Add(paymentLayout);

            frame.Content = rootLayout;
            // The frame becomes the cell's view, so the frame's margin sets the spacing between
            // list rows.
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Looks up the key in the page's Resources first, then in Application.Current.Resources,
        /// and returns null if neither has it. Only a page-level OnPlatform&lt;double&gt; is
        /// converted to a plain double. Its implicit conversion returns the value for the current
        /// platform. A value from the application dictionary is returned exactly as stored.
        /// </summary>
        private object FindResource(string key)
        {
            // The null check matters because Resources can be null when the page has no resource
            // dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value is OnPlatform<double> platformValue ? (double)platformValue : value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Builds a TranslateExtension for the key and reads its value through the IMarkupExtension
        /// interface, outside XAML. The service provider passed is null, so the extension must be
        /// able to work without one. The result is cast to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Chooses a value by Device.RuntimePlatform: the first argument on Android and the second
        /// on iOS.
        /// </summary>
        private static T PlatformValue<T>(T android, T iOS)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return iOS;
                // On any other platform, default(T) is returned. For the callers here that means a
                // zero Thickness for margin or padding, or 0 for the switch scale.
                default:
                    return default(T);
            }
        }
    }
}
