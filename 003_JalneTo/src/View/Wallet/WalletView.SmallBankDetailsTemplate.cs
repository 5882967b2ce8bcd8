/*
 * Builds, in code, the list cell that draws a linked bank account as a card: a fixed-size
 * background image with the bank name, account number and routing number laid over it. The nested
 * template keeps the owning WalletView and resolves every style and the card height through that
 * page's resource lookup. Each call to LoadDataTemplate returns a fresh ViewCell whose three value
 * labels bind by path to the cell's binding context, while the two captions get translated text
 * once, at build time.
 */
namespace JalneTo.View.Wallet
{
    using Microsoft.AppCenter.Crashes;
    using JalneTo.Service;
    using Microsoft.AppCenter.Analytics;
    using JalneTo;
    using Xamarin.Forms;
    using JalneTo.View.Payment;
    using Newtonsoft.Json;
    using Plugin.Fingerprint;
    using JalneTo.MarkupExtensions;

    // <summary>
    // Represents the wallet page.
    // </summary>
    public partial class WalletView : ContentPage
	{
        // Builds the small bank account cell of the wallet list.
        private sealed class SmallBankDetailsTemplate
        {
            /// <summary>
            /// The page whose resources back FindStaticResource; it must be set before
            /// LoadDataTemplate runs, or the first resource lookup dereferences null.
            /// </summary>
            internal WalletView root;
            internal object[] parentValues;

            // Builds the list row that shows a linked bank account.
            internal object LoadDataTemplate()
            {
                // A new cell and a new tree of views are created on every call, so no view
                // instance is shared between rows.
                var viewCell = new ViewCell();

                var rowLayout = new StackLayout
                {
                    Style = (Style)FindStaticResource("listViewStackLayout"),
                    Margin = new Thickness(0, 5)
                };

                // One star row and three columns: Auto, 300 units, Auto. The middle width matches
                // the background image's WidthRequest of 300, so the card fills its column
                // exactly.
                var rowGrid = new Grid();
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // It gets no children, so the Auto column 0 only takes whatever width this empty
                // layout measures to.
                var leftColumn = new StackLayout();
                Grid.SetColumn(leftColumn, 0);
                Grid.SetRow(leftColumn, 0);
                rowGrid.Children.Add(leftColumn);

                var cardLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(cardLayout, 1);
                Grid.SetRow(cardLayout, 0);
                // The cast unboxes the resource, so it must be stored as a double; an int value
                // would throw InvalidCastException, and a null result a NullReferenceException.
                cardLayout.HeightRequest = (double)FindStaticResource("bankingStackHeight");

                // Children of this grid get no row or column, so both default to cell (0,0); the
                // details layout, added after the image, is drawn on top of it.
                var cardGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var backgroundImage = new Image
                {
                    Style = (Style)FindStaticResource("bankingBackgroundImage"),
                    HeightRequest = 160d,
                    WidthRequest = 300d
                };
                // The markup extension is called directly from code with no service provider,
                // turning the embedded resource id into an ImageSource.
                backgroundImage.Source = (ImageSource)new EmbeddedImage { ResourceId = "JalneTo.Images.banking_background.png" }.ProvideValue(null);
                cardGrid.Children.Add(backgroundImage);

                // The left padding of 25 pairs with the right margin of 25 on the value labels,
                // insetting the text equally from both card edges.
                var detailsLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 6d,
                    Padding = new Thickness(25, 5, 0, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var detailsColumn = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

                var bankNameLayout = new StackLayout
                {
                    Spacing = 6d
                };
                var bankNameLabel = new Label();
                // Only a path is given, so the text comes from the BankName property of whatever
                // object is the cell's binding context.
                bankNameLabel.SetBinding(Label.TextProperty, "BankName");
                bankNameLabel.Style = (Style)FindStaticResource("bankNameLabel");
                bankNameLayout.Children.Add(bankNameLabel);
                detailsColumn.Children.Add(bankNameLayout);

                var accountNumberRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 6d
                };
                var accountNumberCaptionLayout = new StackLayout();
                var accountNumberCaption = new Label
                {
                    Style = (Style)FindStaticResource("accNoLabel")
                };
                // The caption is assigned once from the translation key rather than bound, so it
                // keeps this text for the cell's lifetime.
                accountNumberCaption.Text = (string)new TranslateExtension { Text = "BankingLabelTextAccountNumber" }.ProvideValue(null);
                accountNumberCaptionLayout.Children.Add(accountNumberCaption);
                accountNumberRow.Children.Add(accountNumberCaptionLayout);

                var accountNumberValueLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 6d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var accountNumberValue = new Label
                {
                    Style = (Style)FindStaticResource("accNoValue")
                };
                // FillAndExpand on the parent layout plus End alignment here push the number to
                // the card's right edge, opposite its caption.
                accountNumberValue.SetBinding(Label.TextProperty, "FormattedAccountNumber");
                accountNumberValue.HorizontalTextAlignment = TextAlignment.End;
                accountNumberValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                accountNumberValue.Margin = new Thickness(0, 0, 25, 0);
                accountNumberValueLayout.Children.Add(accountNumberValue);
                accountNumberRow.Children.Add(accountNumberValueLayout);
                detailsColumn.Children.Add(accountNumberRow);

                var routingNumberRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 6d
                };
                var routingNumberCaptionLayout = new StackLayout();
                var routingNumberCaption = new Label
                {
                    Style = (Style)FindStaticResource("rountingNoLabel")
                };
                // Same pattern as the account number row: a styled caption with translated text on
                // the left and a right-aligned bound value.
                routingNumberCaption.Text = (string)new TranslateExtension { Text = "BankimgLabelRoutingNumber" }.ProvideValue(null);
                routingNumberCaptionLayout.Children.Add(routingNumberCaption);
                routingNumberRow.Children.Add(routingNumberCaptionLayout);

                var routingNumberValueLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 6d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var routingNumberValue = new Label
                {
                    Style = (Style)FindStaticResource("rountingNoValue")
                };
                routingNumberValue.SetBinding(Label.TextProperty, "FormattedRoutingNumber");
                routingNumberValue.HorizontalTextAlignment = TextAlignment.End;
                routingNumberValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                routingNumberValue.Margin = new Thickness(0, 0, 25, 0);
                routingNumberValueLayout.Children.Add(routingNumberValue);
                routingNumberRow.Children.Add(routingNumberValueLayout);
                detailsColumn.Children.Add(routingNumberRow);

                detailsLayout.Children.Add(detailsColumn);
                cardGrid.Children.Add(detailsLayout);
                cardLayout.Children.Add(cardGrid);
                // Column 1 was set earlier as an attached property, so attaching the card only
                // now, after its subtree is built, does not change its placement.
                rowGrid.Children.Add(cardLayout);

                // Like the left column it stays empty in an Auto column, keeping the 300-unit card
                // column between two outer columns.
                var rightColumn = new StackLayout();
                Grid.SetColumn(rightColumn, 2);
                Grid.SetRow(rightColumn, 0);
                rowGrid.Children.Add(rightColumn);

                rowLayout.Children.Add(rowGrid);
                // The outer layout, with the shared list style and 5 units of top and bottom
                // margin, becomes the cell's view.
                viewCell.View = rowLayout;
                return viewCell;
            }

            // Resources are looked up through the page.
            private object FindStaticResource(string key) => root.FindStaticResource(key);
        }
    }
}
