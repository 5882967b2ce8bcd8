/*
 * Builds in code the list cell for one card in the wallet: a 600 by 200 card background image with
 * the masked number and the expiry drawn on top, centred between two empty side columns. Styles
 * and converters are looked up by key in the owning WalletView's resources through root, so root
 * must be set before LoadDataTemplate runs, and each key must exist there. Bindings resolve
 * against the cell's BindingContext, the card item, through the paths CardType, LastFour,
 * ExpirationMonth and ExpirationYear.
 */
using Xamarin.Forms;
using JalneTo.MarkupExtensions;

namespace JalneTo.View.Wallet
{
    public partial class WalletView : ContentPage
    {
        /// <summary>
        /// Builds the large card cell of the wallet list (layouts that are not small devices).
        /// </summary>
        private sealed class CardsTemplate
        {
            /// <summary>
            /// The page whose static resources supply every style and converter used below.
            /// </summary>
            internal WalletView root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // One star row and three columns: auto-width side columns that hold empty stacks,
                // and the card fixed at 600 wide in the middle.
                var grid = new Grid
                {
                    RowDefinitions = { new RowDefinition { Height = new GridLength(200, GridUnitType.Star) } },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = 600 },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                grid.Children.Add(new StackLayout(), 0, 0);

                var cardImage = new Image { WidthRequest = 600, HeightRequest = 200, Style = GetStyle("cardTypeBackgroundImage") };
                // The background picture is chosen from the item's CardType by the page's
                // converter.
                cardImage.SetBinding(Image.SourceProperty, new Binding("CardType", converter: (IValueConverter)root.FindStaticResource("cardTypeBackgroundImageConverter")));

                var cardNumberStack = new StackLayout { Style = GetStyle("cardNumberTextStack"), Orientation = StackOrientation.Horizontal };
                // Two fixed groups followed by the bound last four digits, so LastFour "1234"
                // reads XXXX XXXX 1234.
                cardNumberStack.Children.Add(CardLabel("cardNumberText", 30, "XXXX"));
                cardNumberStack.Children.Add(CardLabel("cardNumberText", 30, "XXXX"));
                cardNumberStack.Children.Add(CardLabel("cardNumberText", 30, null, "LastFour"));

                var expireDateStack = new StackLayout { Style = GetStyle("expireDateStack") };
                // Month and year pass through their own page converters, with a literal slash
                // between them.
                expireDateStack.Children.Add(CardLabel("expireDateLabel", 22, null, "ExpirationMonth", "cardExpirationMonthConverter"));
                expireDateStack.Children.Add(CardLabel("expireDateLabel", 22, "/"));
                expireDateStack.Children.Add(CardLabel("expireDateLabel", 22, null, "ExpirationYear", "cardExpirationYearConverter"));

                // The caption is translated once, when the template is built, with no service
                // provider passed, and it uses the platform's medium named size.
                var expireLabel = CardLabel("expireLabel", Device.GetNamedSize(NamedSize.Medium, typeof(Label)), (string)new TranslateExtension { Text = "CardLabelTextExpires" }.ProvideValue(null));
                expireLabel.Margin = new Thickness(0, 3, 8, 0);
                var expireOuterStack = new StackLayout { Style = GetStyle("expireDateOuterStack") };
                expireOuterStack.Children.Add(expireLabel);
                expireOuterStack.Children.Add(expireDateStack);

                // The negative top margin of 20 pulls the text block up onto the card image.
                var detailsStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 35, Spacing = 15, Margin = new Thickness(5, -20, 25, 0) };
                detailsStack.Children.Add(cardNumberStack);
                detailsStack.Children.Add(expireOuterStack);

                // Image and details share the grid's single cell; the details are added later, so
                // they draw over the image.
                var cardGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                cardGrid.Children.Add(cardImage);
                cardGrid.Children.Add(detailsStack);

                var cardStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand, HeightRequest = 200 };
                cardStack.Children.Add(cardGrid);
                grid.Children.Add(cardStack, 1, 0);
                grid.Children.Add(new StackLayout(), 2, 0);

                var cellStack = new StackLayout { Style = GetStyle("listViewStackLayout") };
                cellStack.Children.Add(grid);
                return new ViewCell { View = cellStack };
            }

            private Style GetStyle(string key) => (Style)root.FindStaticResource(key);

            /// <summary>
            /// A card label with fixed text, or bound to the card item's path through the page converter named.
            /// </summary>
            private Label CardLabel(string styleKey, double fontSize, string text, string path = null, string converterKey = null)
            {
                // Text is set first, and a binding, when a path is given, then takes over the same
                // property.
                var label = new Label { Style = GetStyle(styleKey), FontSize = fontSize, Text = text };
                if (path != null)
                {
                    label.SetBinding(Label.TextProperty, new Binding(path, converter: converterKey == null ? null : (IValueConverter)root.FindStaticResource(converterKey)));
                }
                return label;
            }
        }
    }
}
