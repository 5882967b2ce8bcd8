/*
 * Renders scheduled payments as compact rows, each pairing a bold label on the left with a
 * right-aligned amount. Assigning ScheduledPaymentList triggers the property's change callback,
 * which calls UpdateDisplay. UpdateDisplay clears and rebuilds every row from the sequence, and
 * any exception is caught and shown through Dialog.
 */
using System;
using System.Collections.Generic;
using JalneTo.Logic.Models.Accounts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.JalneToStyles;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class ScheduledPaymentView : StackLayout
    {
        /// <summary>
        /// The ScheduledPayment list property
        /// </summary>
        public static readonly BindableProperty ScheduledPaymentListProperty =
            BindableProperty.Create(nameof(ScheduledPaymentList), typeof(IEnumerable<ScheduledPaymentsModel>),
            typeof(ScheduledPaymentView), default(IEnumerable<ScheduledPaymentsModel>), BindingMode.TwoWay, null,
            (bindable, oldValue, newValue) => ((ScheduledPaymentView)bindable).UpdateDisplay());

        /// <summary>
        /// Gets or sets the ScheduledPayment list.
        /// </summary>
        /// <value>The ScheduledPayment list.</value>
        public IEnumerable<ScheduledPaymentsModel> ScheduledPaymentList
        {
            get { return (IEnumerable<ScheduledPaymentsModel>)GetValue(ScheduledPaymentListProperty); }
            // A rebuild happens only when a different sequence object is assigned. The sequence is
            // enumerated afresh on each rebuild, so a lazily evaluated query runs again every
            // time.
            set { SetValue(ScheduledPaymentListProperty, value); }
        }

        /// <summary>
        /// Updates the display.
        /// </summary>
        public async void UpdateDisplay()
        {
            try
            {
                 // Tablets get Medium text and other devices get Small; the same size applies to
                 // both the label and the amount.
                 var labelNamedSize = JalneToAppStyle.IsTab ? NamedSize.Medium : NamedSize.Small;

                //Clear control first
                Children.Clear();
                if (this.ScheduledPaymentList != null)
                {
                    foreach (var item in this.ScheduledPaymentList)
                    {
                        // Uses the same sign check and currency trim as the pending list. For
                        // example, 7 under en-US formats as "$7.00", loses its first character and
                        // is shown as Strings.CurrencySymbol + "7.00".
                        var totalFeesToDisplay = item.TotalPlusFees.ToString().StartsWith("-") ? $"-{Strings.CurrencySymbol}{item.TotalPlusFees.ToString("c").Substring(1)}" : $"{Strings.CurrencySymbol}{item.TotalPlusFees.ToString("c").Substring(1)}";


                        #region Cell A
                        // EndAndExpand on both this inner stack and its label pushes the amount to
                        // the row's right edge.
                        var celllayoutHorizontal = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand, Padding = new Thickness(0) };
                        // Second row label

                        celllayoutHorizontal.Children.Add(new Label { Text = $"{totalFeesToDisplay}", HorizontalOptions = LayoutOptions.EndAndExpand, TextColor = Color.FromHex("#5e5e5e"), FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(labelNamedSize, typeof(Label)) });
                        #endregion

                        #region Cell B

                        var celllayoutVertical = new StackLayout() { Orientation = StackOrientation.Vertical, Padding = new Thickness(0) };

                        celllayoutVertical.Children.Add(new Label { Text = $"{item.Label}", HorizontalOptions = LayoutOptions.StartAndExpand, FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#5e5e5e"), FontSize = Device.GetNamedSize(labelNamedSize, typeof(Label)) });

                        // The bottom margin of 10 separates consecutive rows. The label column is
                        // added before the amount, so it sits on the left.
                        var cellB = new StackLayout() { Margin = new Thickness(0, 0, 0, 10), Orientation = StackOrientation.Horizontal, Padding = new Thickness(0) };
                        cellB.Children.Add(celllayoutVertical);
                        cellB.Children.Add(celllayoutHorizontal);
                        #endregion

                        this.Children.Add(cellB);
                    }

                }

            }
            catch (Exception ex)
            {
                // Rows built before an exception remain on screen, and only the stack trace
                // reaches the dialog.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);

            }

        }


    }

}
