/*
 * Builds a new list-view cell for one wallet card each time it is called. The card is a background
 * image with the card number and expiry date drawn over it. The cell puts the card in the middle
 * column of a three-column grid, with an empty stack on each side. Styles, converters and the
 * "Expires" text are looked up through the owning page, so root must be set before
 * LoadDataTemplate runs. The bound values come from the cell's binding context: CardType,
 * LastFour, ExpirationMonth and ExpirationYear.
 */
using System;

using Xamarin.Forms;
using JalneTo.MarkupExtensions;

namespace JalneTo.View.Wallet
{
    /// <summary>
    /// Displays the user's wallet.
    /// </summary>
    public partial class WalletView : ContentPage
    {
        #region Load Data Templates

        /// <summary>
        /// Builds the small card cell of the wallet list.
        /// </summary>
        private sealed class SmallCardsTemplate
        {
            /// <summary>
            /// The page that every named style and converter is resolved through; if this is null,
            /// the first FindStaticResource call throws a NullReferenceException.
            /// </summary>
            internal WalletView root;
            internal object[] parentValues;

            /// <summary>
            /// Loads a new list view cell.
            /// </summary>
            /// <returns>The new list view cell.</returns>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var listCellStack = new StackLayout
                {
                    Style = (Style)root.FindStaticResource("listViewStackLayout")
                };

                // One star-height row and three columns, with auto-width sides around a fixed
                // 300-unit centre that matches the 300-wide card image.
                var listCellGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = 300 },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                // An empty stack fills the left Auto column, column 0.
                listCellGrid.Children.Add(new StackLayout(), 0, 0);

                var listCellLogoOuterStack = new StackLayout();

                var listCellLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 100
                };

                // This grid has no row or column definitions, so the image and the details stack
                // share its single cell and overlap.
                var cardGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var cardImage = new Image
                {
                    Style = (Style)root.FindStaticResource("cardTypeBackgroundImage"),
                    WidthRequest = 300,
                    HeightRequest = 160
                };
                // The converter resource maps the card type to a background image.
                cardImage.SetBinding(Image.SourceProperty, new Binding { Path = "CardType",
                    Converter = (Xamarin.Forms.IValueConverter)root.FindStaticResource("cardTypeBackgroundImageConverter")
                });
                // The image is added before the details stack, so the number and expiry text draw
                // on top of it.
                cardGrid.Children.Add(cardImage);

                // The padding of 35 insets the text from the edges of the card image beneath it.
                var cardDetailsStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = 35,
                    Spacing = 15
                };

                var cardNumberStack = new StackLayout
                {
                    Style = (Style)root.FindStaticResource("cardNumberTextStack"),
                    Orientation = StackOrientation.Horizontal
                };

                // The first three groups are fixed "XXXX" masks; the full number never appears in
                // this cell.
                var cardNumber = new Label
                {
                    Style = (Style)root.FindStaticResource("cardNumberText"),
                    Text = "XXXX"
                };
                cardNumberStack.Children.Add(cardNumber);

                var cardNumber1 = new Label
                {
                    Style = (Style)root.FindStaticResource("cardNumberText"),
                    Text = "XXXX"
                };
                cardNumberStack.Children.Add(cardNumber1);

                var cardNumber2 = new Label
                {
                    Style = (Style)root.FindStaticResource("cardNumberText"),
                    Text = "XXXX"
                };
                cardNumberStack.Children.Add(cardNumber2);

                var cardNumber3 = new Label
                {
                    Style = (Style)root.FindStaticResource("cardNumberText")
                };
                // Only the fourth group is bound. For example, a LastFour of "1234" reads as XXXX
                // XXXX XXXX 1234.
                cardNumber3.SetBinding(Label.TextProperty, new Binding { Path = "LastFour" });
                cardNumberStack.Children.Add(cardNumber3);

                cardDetailsStack.Children.Add(cardNumberStack);

                var cardExpirationStack = new StackLayout
                {
                    Style = (Style)root.FindStaticResource("expireDateOuterStack")
                };

                // The translation key is resolved once, when the cell is built, rather than
                // through a binding; the cast requires ProvideValue to return a string.
                var cardExpireLabel = new Label
                {
                    Style = (Style)root.FindStaticResource("expireLabel"),
                    Text = (string)new TranslateExtension { Text = "CardLabelTextExpires" }.ProvideValue(null)
                };
                cardExpirationStack.Children.Add(cardExpireLabel);

                var cardExpireStack = new StackLayout
                {
                    Style = (Style)root.FindStaticResource("expireDateStack")
                };

                var cardExpirationMonth = new Label
                {
                    Style = (Style)root.FindStaticResource("expireDateLabel")
                };
                // The month goes through its own converter, and the year below goes through a
                // separate one, so each can be formatted independently.
                cardExpirationMonth.SetBinding(Label.TextProperty,
                    new Binding { Path = "ExpirationMonth",
                        Converter = (Xamarin.Forms.IValueConverter)root.FindStaticResource("cardExpirationMonthConverter")
                    });
                cardExpireStack.Children.Add(cardExpirationMonth);

                // The slash is fixed text that sits between the bound month and year, giving a
                // month/year layout.
                var cardExpirationSlash = new Label
                {
                    Style = (Style)root.FindStaticResource("expireDateLabel"),
                    Text = "/"
                };
                cardExpireStack.Children.Add(cardExpirationSlash);

                var cardExpirationYear = new Label
                {
                    Style = (Style)root.FindStaticResource("expireDateLabel")
                };
                cardExpirationYear.SetBinding(Label.TextProperty,
                    new Binding { Path = "ExpirationYear",
                        Converter = (Xamarin.Forms.IValueConverter)root.FindStaticResource("cardExpirationYearConverter")
                    });
                cardExpireStack.Children.Add(cardExpirationYear);

                cardExpirationStack.Children.Add(cardExpireStack);

                // The expiry block is added after the number row, so it stacks below it with 15
                // units of spacing.
                cardDetailsStack.Children.Add(cardExpirationStack);

                cardGrid.Children.Add(cardDetailsStack);

                listCellLayout.Children.Add(cardGrid);

                // The card stack goes into column 1, the fixed 300-unit centre column.
                listCellGrid.Children.Add(listCellLayout, 1, 0);

                // The logo stack stays empty here and fills the right Auto column.
                listCellGrid.Children.Add(listCellLogoOuterStack, 2, 0);

                listCellStack.Children.Add(listCellGrid);

                // The cell takes a single root view, so the styled outer stack wraps the whole
                // grid.
                cell.View = listCellStack;

                return cell;
            }
        }

        #endregion
    }
}
