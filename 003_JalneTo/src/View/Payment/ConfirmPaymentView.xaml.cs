/*
 * Code-behind for a payment confirmation page. Each constructor loads the XAML, sets a
 * ConfirmPaymentViewModel as the binding context with whatever schedule or pending-payment
 * arguments it was given, and then adds a display of the chosen payment method to
 * paymentMethodStack. When the page appears, it runs the view model's OnPageAppearedCommand.
 * Exceptions during construction or appearing are shown in an error dialog with the stack trace
 * instead of being thrown.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.CustomControls;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Payment;
using JalneTo.Utility;
using JalneTo.View.UserControls;
using JalneTo.ViewModel.Payment;

namespace JalneTo.View.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmPaymentView : ContentPage
    {
        /// <summary>
        /// Overload that also passes a SchedulePaymentCommand to the view model.
        /// </summary>
        public ConfirmPaymentView(PaymentMethodBaseModel paymentMethod, CheckoutCartCommand checkoutCart, ConfirmCartResponseModel confirmCartResponse, SchedulePaymentCommand scheduleCommand)
        {
            try
            {
                InitializeComponent();

                // The view model receives this page's Navigation so it can move between pages
                // itself.
                this.BindingContext = new ConfirmPaymentViewModel(this.Navigation, paymentMethod, checkoutCart, confirmCartResponse, scheduleCommand);

                // Must follow InitializeComponent, because BindData adds to paymentMethodStack,
                // which the XAML creates.
                BindData(paymentMethod);
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }



        /// <summary>
        /// Overload without any schedule or pending-payment command.
        /// </summary>
        public ConfirmPaymentView(PaymentMethodBaseModel paymentMethod, CheckoutCartCommand checkoutCart, ConfirmCartResponseModel confirmCartResponse)
        {
            try
            {
                InitializeComponent();

                this.BindingContext = new ConfirmPaymentViewModel(this.Navigation, paymentMethod, checkoutCart, confirmCartResponse);

                BindData(paymentMethod);
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Overload for a pending payment, passing the process command and the PendingPaymentModel
        /// to the view model.
        /// </summary>
        public ConfirmPaymentView(PaymentMethodBaseModel paymentMethod, CheckoutCartCommand checkoutCart,
            ConfirmCartResponseModel confirmCartResponse, ProcessSchedulePaymentCommand
            processSchedulePaymentCommand, PendingPaymentModel paymentModel)
        {
            try
            {
                InitializeComponent();

                this.BindingContext = new ConfirmPaymentViewModel(this.Navigation, paymentMethod, checkoutCart, confirmCartResponse, processSchedulePaymentCommand, paymentModel);

                BindData(paymentMethod);
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The 'as' cast yields null if a constructor failed before setting BindingContext,
                // and then no command runs.
                var page = this.BindingContext as ConfirmPaymentViewModel;
                if (page != null)
                {
                    page.OnPageAppearedCommand.Execute(null);
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// A CardModel gets a card view; any other payment method is cast to BankingModel. A type
        /// that fits neither throws InvalidCastException, which the calling constructor's catch
        /// handles.
        /// </summary>
        private void BindData(PaymentMethodBaseModel paymentMethod)
        {
            if (paymentMethod is CardModel)
            {
                PaymentCardView view = new PaymentCardView((CardModel)paymentMethod);

                // Only the first gesture recognizer is removed, so the view doesn't respond to
                // that tap on this page.
                if (view.GestureRecognizers != null && view.GestureRecognizers.Count > 0)
                {
                    view.GestureRecognizers.RemoveAt(0);
                }

                // Margin and padding are zeroed on both the view and its first child. That child
                // must be a Grid, otherwise the 'as' cast gives null and the assignment throws.
                view.Margin = 0;
                view.Padding = 0;

                (view.Children[0] as Grid).Margin = 0;
                paymentMethodStack.Children.Add(view);
            }
            else
            {
                // Same steps as the card branch, applied to the banking view.
                PaymentBankingView view = new PaymentBankingView((BankingModel)paymentMethod);

                if (view.GestureRecognizers != null && view.GestureRecognizers.Count > 0)
                {
                    view.GestureRecognizers.RemoveAt(0);
                }

                view.Margin = 0;
                view.Padding = 0;

                (view.Children[0] as Grid).Margin = 0;
                paymentMethodStack.Children.Add(view);
            }
        }

        async void statelist_Tapped(System.Object sender, System.EventArgs e)
        {
            // Focus on stateListPicker is delayed 600 ms after the tap. This handler is async
            // void, so nothing awaits it.
            await Task.Delay(600);
            stateListPicker.Focus();
        }
    }
}
