/*
 * Renders billing service lines as rows of a service name and a currency amount, and rebuilds them
 * whenever the bound AccountsLineItems collection is replaced. UpdateDisplay clears the children
 * and then handles each item in turn. It formats ServiceAmt to two decimals when it parses as a
 * number, places the currency symbol after any leading minus sign, and adds a horizontal row with
 * the name on the left and the bold amount on the right. Failures during the rebuild surface as an
 * error dialog.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.Service;
using JalneTo.Utility;
using JalneTo.JalneToStyles;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class AccountLineItemsView : StackLayout
    {
        /// <summary>
        /// Fires only when the new value differs from the old one, so changes inside the same
        /// collection need an explicit UpdateDisplay call.
        /// </summary>
        public static readonly BindableProperty AccountsLineItemsProperty = BindableProperty.Create("AccountsLineItems", typeof(IEnumerable<BillingDetailsServicesModel>), typeof(AccountLineItemsView), default(IEnumerable<BillingDetailsServicesModel>), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var ctrl = (AccountLineItemsView)bindable;
            ctrl.UpdateDisplay();
        });

        public IEnumerable<BillingDetailsServicesModel> AccountsLineItems
        {
            get { return (IEnumerable<BillingDetailsServicesModel>)GetValue(AccountsLineItemsProperty); }
            set { SetValue(AccountsLineItemsProperty, value); }
        }

        public async void UpdateDisplay()
        {
            try
            {
                // Clearing before the null check means a null collection leaves the view empty.
                this.Children.Clear();
                if (this.AccountsLineItems != null)
                {
                    var fontSizeValue = JalneToAppStyle.IsTab ? NamedSize.Medium : NamedSize.Small;
                    foreach (var lineItem in AccountsLineItems)
                    {

                        double parseVal = 0;
                        string val = lineItem.ServiceAmt;
                        // Parsing and N2 formatting use the current culture; for example "1234.5"
                        // becomes "1,234.50" under an English culture. A value that does not
                        // parse, such as "N/A", is kept as it came.
                        if (double.TryParse(lineItem.ServiceAmt, out parseVal))
                        {
                            val = string.Format("{0:N2}", parseVal);
                        }

                        // Moves the sign ahead of the symbol: "-1,234.50" becomes "-" + symbol +
                        // "1,234.50", while "12.00" becomes symbol + "12.00". A null ServiceAmt
                        // fails TryParse, stays null and throws at StartsWith, and the catch turns
                        // that into the error dialog.
                        string amount = val.StartsWith("-") ? string.Format("-{0}", Strings.CurrencySymbol + val.Substring(1)) : Strings.CurrencySymbol + val;
                        this.Children.Add(new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0),
                            Children = {
                                new Label{
                                    Text = lineItem.Service,
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    TextColor = Color.FromHex("#848484"),
                                    FontSize = Device.GetNamedSize(fontSizeValue, typeof(Label))
                                },
                                new Label{
                                    Text = amount,
                                    HorizontalOptions = LayoutOptions.EndAndExpand,
                                    TextColor = Color.FromHex("#5e5e5e"),
                                    FontAttributes = FontAttributes.Bold,
                                    FontSize = Device.GetNamedSize(fontSizeValue, typeof(Label))
                                }
                            }
                        });
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Rows built before the exception remain on screen.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
