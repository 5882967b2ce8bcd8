/*
 * Builds, entirely in code, the visual tree for one list row showing a bank card: a background
 * image with the bank name, account number and routing number drawn over it. LoadDataTemplate
 * creates a fresh ViewCell on each call, and its labels bind to properties of whatever item the
 * cell is given. Styles and sizes come from FindResource, which checks the elements in
 * parentValues before the application resources. The captions are translated once, when the cell
 * is built.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.MarkupExtensions;

namespace JalneTo.View.Wallet
{
    public partial class WalletView : ContentPage
    {
        #region CodeBehind

        /// <summary>
        /// Holds the context a cell needs while it is built; parentValues must be set before
        /// LoadDataTemplate runs if page-level resources are to be found.
        /// </summary>
        private sealed class BankDetailsTemplate
        {
            internal WalletView root;
            /// <summary>
            /// Elements whose Resources dictionaries are searched in array order; may be null, in
            /// which case only application resources are consulted.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns object so it can serve as the factory of a DataTemplate; every call builds a
            /// separate tree, so no controls are shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();

                StackLayout stackLayout = new StackLayout();
                // The cast needs the resource under this key to be a Style, and FindResource
                // throws KeyNotFoundException if no dictionary has the key.
                stackLayout.Style = (Style)FindResource("listViewStackLayout");
                stackLayout.Margin = new Thickness(0d, 0d);
                stackLayout.Padding = new Thickness(5d);

                Grid grid = new Grid();
                // With a single row, the star weight of 200 has nothing to share with, so the row
                // simply takes all available height.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200d, GridUnitType.Star) });
                // The outer columns are auto-sized around the fixed 600-unit card column; the
                // stacks placed in them are given no children here.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(600d) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                StackLayout leftColumn = new StackLayout();
                Grid.SetColumn(leftColumn, 0);
                Grid.SetRow(leftColumn, 0);
                grid.Children.Add(leftColumn);

                StackLayout cardColumn = new StackLayout();
                Grid.SetColumn(cardColumn, 1);
                Grid.SetRow(cardColumn, 0);
                cardColumn.HorizontalOptions = LayoutOptions.CenterAndExpand;
                // The cast to double requires the resource to be stored as a number, not a string.
                cardColumn.HeightRequest = (double)FindResource("bankingStackHeight");

                // The image and cardContent both sit in this grid's default cell, and the one
                // added later is drawn on top, so the text overlays the image.
                Grid cardGrid = new Grid();
                cardGrid.HorizontalOptions = LayoutOptions.CenterAndExpand;
                cardGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
                cardGrid.Margin = new Thickness(0d, 5d, 0d, 0d);

                Image image = new Image();
                image.Style = (Style)FindResource("bankingBackgroundImage1");
                image.HeightRequest = 200d;
                image.WidthRequest = 650d;
                // ProvideValue is called directly with a null service provider, so the image is
                // resolved once here rather than by XAML.
                image.Source = (ImageSource)((IMarkupExtension)new EmbeddedImage
                {
                    ResourceId = "JalneTo.Images.banking_background.png"
                }).ProvideValue(null);
                cardGrid.Children.Add(image);

                StackLayout cardContent = new StackLayout();
                cardContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                cardContent.Spacing = 6d;
                cardContent.Margin = new Thickness(20d, 40d, 20d, 0d);
                cardContent.Padding = new Thickness(25d, 5d, 0d, 0d);
                cardContent.VerticalOptions = LayoutOptions.FillAndExpand;

                StackLayout details = new StackLayout();
                details.Orientation = StackOrientation.Vertical;

                StackLayout bankNameStack = new StackLayout();
                bankNameStack.Spacing = 6d;
                Label bankNameLabel = new Label();
                // Bound by path only; the value comes from the BindingContext the list gives the
                // cell, not from anything set in this method.
                bankNameLabel.SetBinding(Label.TextProperty, "BankName");
                bankNameLabel.Style = (Style)FindResource("bankNameLabel");
                bankNameLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                bankNameStack.Children.Add(bankNameLabel);
                details.Children.Add(bankNameStack);

                StackLayout accountRow = new StackLayout();
                accountRow.Orientation = StackOrientation.Horizontal;
                accountRow.Spacing = 6d;
                accountRow.Margin = new Thickness(15d, 25d, 15d, 0d);

                StackLayout accountCaptionStack = new StackLayout();
                Label accountCaption = new Label();
                accountCaption.Style = (Style)FindResource("accNoLabel");
                // The translated caption is stored as a plain string, not a binding, so it keeps
                // the text produced at cell creation.
                accountCaption.Text = (string)((IMarkupExtension)new TranslateExtension
                {
                    Text = "BankingLabelTextAccountNumber"
                }).ProvideValue(null);
                // A locally set FontSize takes precedence over any size given by the accNoLabel
                // style.
                accountCaption.FontSize = 20d;
                accountCaptionStack.Children.Add(accountCaption);
                accountRow.Children.Add(accountCaptionStack);

                StackLayout accountValueStack = new StackLayout();
                accountValueStack.Orientation = StackOrientation.Horizontal;
                accountValueStack.Spacing = 6d;
                accountValueStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                Label accountValue = new Label();
                accountValue.Style = (Style)FindResource("accNoValue");
                accountValue.FontSize = 20d;
                accountValue.SetBinding(Label.TextProperty, "FormattedAccountNumber");
                accountValue.HorizontalTextAlignment = TextAlignment.End;
                // EndAndExpand, together with the right margin of 25, keeps the number against the
                // right edge of the row, 25 units in from it.
                accountValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                accountValue.Margin = new Thickness(0d, 0d, 25d, 0d);
                accountValueStack.Children.Add(accountValue);
                accountRow.Children.Add(accountValueStack);
                details.Children.Add(accountRow);

                StackLayout routingRow = new StackLayout();
                routingRow.Orientation = StackOrientation.Horizontal;
                routingRow.Spacing = 6d;
                routingRow.Margin = new Thickness(15d, 10d, 15d, 0d);

                StackLayout routingCaptionStack = new StackLayout();
                Label routingCaption = new Label();
                routingCaption.Style = (Style)FindResource("rountingNoLabel");
                routingCaption.FontSize = 20d;
                routingCaption.Text = (string)((IMarkupExtension)new TranslateExtension
                {
                    // The key is passed to the translator exactly as written; the caption text
                    // depends on this key being present in its lookup.
                    Text = "BankimgLabelRoutingNumber"
                }).ProvideValue(null);
                routingCaptionStack.Children.Add(routingCaption);
                routingRow.Children.Add(routingCaptionStack);

                StackLayout routingValueStack = new StackLayout();
                routingValueStack.Orientation = StackOrientation.Horizontal;
                routingValueStack.Spacing = 6d;
                routingValueStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                Label routingValue = new Label();
                routingValue.Style = (Style)FindResource("rountingNoValue");
                routingValue.FontSize = 20d;
                // Mirrors the account row: same font size, end alignment and right margin, so both
                // numbers line up in a right-aligned column.
                routingValue.SetBinding(Label.TextProperty, "FormattedRoutingNumber");
                routingValue.HorizontalTextAlignment = TextAlignment.End;
                routingValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                routingValue.Margin = new Thickness(0d, 0d, 25d, 0d);
                routingValueStack.Children.Add(routingValue);
                routingRow.Children.Add(routingValueStack);
                details.Children.Add(routingRow);

                cardContent.Children.Add(details);
                cardGrid.Children.Add(cardContent);
                cardColumn.Children.Add(cardGrid);
                grid.Children.Add(cardColumn);

                StackLayout rightColumn = new StackLayout();
                Grid.SetColumn(rightColumn, 2);
                Grid.SetRow(rightColumn, 0);
                grid.Children.Add(rightColumn);

                stackLayout.Children.Add(grid);

                // The whole tree hangs under the outer stack, which becomes the cell's only view.
                viewCell.View = stackLayout;
                return viewCell;
            }

            /// <summary>
            /// Follows the StaticResource lookup order, taking the first element in parentValues
            /// whose dictionary has the key. For example, if a page element and the application
            /// both define listViewStackLayout, the page's style is used.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }

                // Application resources are the last place searched, reached only when no parent
                // element defines the key.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                // A missing key throws instead of returning null, so a mistyped key stops the cell
                // from being built at all.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }

        #endregion CodeBehind
    }
}
