/*
 * Code-behind for a page that edits a pending autopay payment. The constructor wraps the given
 * payment model in an EditPendingPaymentViewModel and makes it the binding context, and later
 * handlers read that same view model back from BindingContext. A tap on the calendar gesture opens
 * the date picker, and focusing the amount entry selects its whole text. Once the amount text is
 * longer than three characters, a change waits two seconds and then asks the view model for a fee
 * calculation. Errors caught in the handlers are shown in an error dialog along with the stack
 * trace.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Autopay;
using JalneTo.ViewModel.AutoPay;

namespace JalneTo.View.AutoPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPendingPayment : ContentPage
    {
        public EditPendingPayment(Logic.Models.Autopay.PendingPaymentModel pendingPaymentModel)
        {
            try
            {
                InitializeComponent();
                // The view model gets this page's Navigation object as well as the payment model.
                BindingContext = new EditPendingPaymentViewModel(pendingPaymentModel, this.Navigation);
            }
            catch(Exception)
            {
                throw;
            }
        }

        async void CalendarGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                // In Xamarin.Forms, focusing a DatePicker opens its date selection.
                endScheduleCalendar.Focus();
            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        async void endScheduleCalendar_DateSelected(object sender, DateChangedEventArgs e)
        {
           
        }

        async void endScheduleCalendar_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }

        }

        void Button_Clicked(object sender, EventArgs e)
        {
          
        }

        async void txtAmount_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // The selection is queued to the main thread instead of being set directly inside
                // the focus event.
                this.Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    txtAmount.CursorPosition = 0;
                    // A cursor at 0 with a selection length equal to the text length selects
                    // everything. For example, "125.50" selects all 6 characters, and null text
                    // gives a length of 0.
                    txtAmount.SelectionLength = (txtAmount.Text != null ? txtAmount.Text.Length : 0);
                });

            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        async void txtAmount_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
               

            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        async void txtAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // "1250" (4 characters) starts the delayed fee request, while "125" does not.
                if (txtAmount.Text.Length > 3)
                {
                await DelayActionAsync();
                }
         
            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        public async Task DelayActionAsync()
        {
            // Every qualifying text change starts its own two-second wait. A later edit does not
            // cancel an earlier wait.
            await Task.Delay(2000);
            var model = (EditPendingPaymentViewModel)BindingContext;
            // The request is skipped while the view model reports IsBusy. Its arguments come from
            // the view model's PendingPaymentModel, not from the entry text.
            if (!model.IsBusy) await model.GetFeesCalculation(model.PendingPaymentModel.Confirmation_Num, model.PendingPaymentModel.Total_To_Account);
        }
    }
}
