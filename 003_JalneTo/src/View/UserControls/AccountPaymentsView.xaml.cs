/*
 * Renders payment transactions as rows of a label and a currency amount, and rebuilds them
 * whenever the bound AccountsPaymentList collection is replaced. UpdateDisplay clears the children
 * and then handles each transaction in turn. It prefixes the transaction's Amount text with the
 * currency symbol, keeping any minus sign in front, and adds a horizontal row with the label on
 * the left and the bold amount on the right. Exceptions during the rebuild are reported in an
 * error dialog. A helper gives the English ordinal suffix for a date's day.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.Service;
using JalneTo.Utility;
using JalneTo.JalneToStyles;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class AccountPaymentsView : StackLayout
    {
        /// <summary>
        /// The callback runs only when a value different from the current one is assigned, so
        /// mutating the same list does not redraw it.
        /// </summary>
        public static readonly BindableProperty AccountsPaymentListProperty = BindableProperty.Create("AccountsPaymentList", typeof(IEnumerable<BillingDetailsTransactionsModel>), typeof(AccountPaymentsView), default(IEnumerable<BillingDetailsTransactionsModel>), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var ctrl = (AccountPaymentsView)bindable;
            ctrl.UpdateDisplay();
        });

        public IEnumerable<BillingDetailsTransactionsModel> AccountsPaymentList
        {
            get { return (IEnumerable<BillingDetailsTransactionsModel>)GetValue(AccountsPaymentListProperty); }
            set { SetValue(AccountsPaymentListProperty, value); }
        }

        public async void UpdateDisplay()
        {
            try
            {
                // Clearing first means a null list leaves the view empty.
                this.Children.Clear();
                if (this.AccountsPaymentList != null)
                {
                    var fontSizeValue = JalneToAppStyle.IsTab ? NamedSize.Medium : NamedSize.Small;
                    foreach (var paymentHistory in AccountsPaymentList)
                    { 
                        // Amount is used as given, with no numeric parsing or rounding: "-50"
                        // becomes "-" + symbol + "50", and "50" becomes symbol + "50". A null
                        // Amount throws here and reaches the catch below.
                        string amount = paymentHistory.Amount.StartsWith("-") ? string.Format("-{0}", Strings.CurrencySymbol + paymentHistory.Amount.Substring(1)) : Strings.CurrencySymbol + paymentHistory.Amount;
                        this.Children.Add(new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0),
                            Children = {
                                new Label{
                                    Text = paymentHistory.Label,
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
                // Rows added before the failure stay in place.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Days 1, 21 and 31 give "st", 2 and 22 give "nd", and 3 and 23 give "rd". Days 11, 12 and
        /// 13 are excluded by the explicit checks and fall through to "th", as do all other days.
        /// </summary>
        private string GetSuffix(DateTime dateTime)
        {
            return dateTime.Day % 10 == 1 && dateTime.Day != 11 ? "st" :
                dateTime.Day % 10 == 2 && dateTime.Day != 12 ? "nd" :
                dateTime.Day % 10 == 3 && dateTime.Day != 13 ? "rd" :
                "th";
        }
    }
}
