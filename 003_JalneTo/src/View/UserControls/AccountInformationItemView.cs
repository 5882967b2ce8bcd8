/*
 * Renders a sequence of label/value pairs as rows of two labels, and rebuilds them whenever the
 * bound AccountsInformationItems collection is replaced. The property-changed callback calls
 * UpdateDisplay. UpdateDisplay clears every child and adds one horizontal row per item, with the
 * label on the left and the value right-aligned in bold. Any exception during the rebuild is shown
 * in an error dialog instead of propagating.
 */
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.Service;
using JalneTo.Utility;
using JalneTo.JalneToStyles;

namespace JalneTo.View.UserControls
{
    public class AccountInformationItemView : StackLayout
    {
        /// <summary>
        /// The callback runs only when a different value is assigned, so adding items to the same
        /// collection instance does not redraw; call UpdateDisplay directly in that case.
        /// </summary>
        public static readonly BindableProperty AccountsInformationItemsProperty = BindableProperty.Create("AccountsInformationItems", typeof(IEnumerable<BillingDetailsKeyValueModel>), typeof(AccountInformationItemView), default(IEnumerable<BillingDetailsKeyValueModel>), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var ctrl = (AccountInformationItemView)bindable;
            ctrl.UpdateDisplay();
        });

        public IEnumerable<BillingDetailsKeyValueModel> AccountsInformationItems
        {
            get { return (IEnumerable<BillingDetailsKeyValueModel>)GetValue(AccountsInformationItemsProperty); }
            set { SetValue(AccountsInformationItemsProperty, value); }
        }

        /// <summary>
        /// Rebuilds from scratch on each call, so rows from an earlier collection never linger
        /// beside new ones.
        /// </summary>
        public async void UpdateDisplay()
        {
            try
            {
                // Tablets get Medium text and other devices Small; the size is chosen once per
                // rebuild and shared by both labels of every row.
                var fontSizeValue = JalneToAppStyle.IsTab ? NamedSize.Medium : NamedSize.Small;

                // Clearing happens before the null check, so assigning null leaves the view empty.
                this.Children.Clear();
                if (this.AccountsInformationItems != null)
                {
                    foreach (var lineItem in AccountsInformationItems)
                    {
                        this.Children.Add(new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0),
                            Children = {
                                new Label{
                                    // Label and Value are shown unformatted, unlike the amount
                                    // columns of the billing views.
                                    Text = lineItem.Label,
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    TextColor = Color.FromHex("#848484"),
                                    FontSize = Device.GetNamedSize(fontSizeValue, typeof(Label))
                                },
                                new Label{
                                    Text = lineItem.Value,
                                    HorizontalOptions = LayoutOptions.EndAndExpand,
                                    HorizontalTextAlignment = TextAlignment.End,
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
                // The stack trace is passed as the dialog's second argument; rows added before the
                // failure stay in place.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }


    }
}
