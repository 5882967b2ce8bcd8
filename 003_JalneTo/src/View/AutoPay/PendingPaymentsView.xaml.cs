/*
 * A Xamarin.Forms page that lists pending payments and hands its work to a
 * PendingPaymentsViewModel, built from either a supplied list or none, together with the page's
 * Navigation. Button clicks are routed to view-model commands by the button's text. Each time the
 * page appears, the list is reloaded. Tapping the autopay or accounts text replaces this page with
 * another page. Failures are shown in an error dialog.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Accounts;
using JalneTo.ViewModel.AutoPay;
using JalneTo.View.Accounts;
using JalneTo.View.Autopay;
using JalneTo.Utility;

namespace JalneTo.View.AutoPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingPaymentsView : ContentPage
    {
        public PendingPaymentsView(List<PendingPaymentModel> pendingPaymentModel)
        {
            // The binding context is assigned before InitializeComponent, so bindings created from
            // the XAML already have the view model to bind to.
            BindingContext = new PendingPaymentsViewModel(pendingPaymentModel, Navigation);
            InitializeComponent();
        }

        public PendingPaymentsView()
        {
            BindingContext = new PendingPaymentsViewModel(Navigation);
            InitializeComponent();
        }

        /// <summary>
        /// method call when button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Button_Clicked(object sender, EventArgs e)
        {
            // This handler expects sender to be a Button with non-null Text, since the switch
            // reads button.Text straight away.
            Button button = sender as Button;
            // Which command runs depends on the button's displayed text, compared in upper case.
            // Any text other than "EDIT" or "DELETE" runs PayNowCommand.
            switch (button.Text.ToUpperInvariant())
            {
                case "EDIT":
                    ((PendingPaymentsViewModel)BindingContext).EditCommand.Execute(button.CommandParameter);
                    break;
                case "DELETE":
                    ((PendingPaymentsViewModel)BindingContext).DeleteCommand.Execute(button.CommandParameter);
                    break;
                default:
                    ((PendingPaymentsViewModel)BindingContext).PayNowCommand.Execute(button.CommandParameter);
                    break;

            }
            MessagingCenter.Subscribe<String>(this, "UpdateScheduledPayment", (n) =>
            {

            });
        }

        /// <summary>
        /// method call when content page appearing
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            try
            {
                // The list reloads on every appearance, not just the first. Because this handler
                // is async void and has no caller to observe a failure, this catch is the only
                // place a refresh error is handled.
                await ((PendingPaymentsViewModel)BindingContext).RefreshPendingPaymentsList();
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
            }
        }

        /// <summary>
        /// method call when autopay text clicked
        /// </summary>
        private void AutopayTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
			try
			{
				AutopayView autopay = new AutopayView();
				// PushAsync is not awaited, so RemovePage runs as soon as the push has started.
				// Removing this page means going back skips it.
				Navigation.PushAsync(autopay);
				Navigation.RemovePage(this);
			}
			catch (Exception ex)
			{
				Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
			}
        }

        /// <summary>
        /// method call when accounts text clicked
        /// </summary>
        private void AccountTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
			try
			{
				AccountsView accounts = new AccountsView();
				// Follows the same push-then-remove order as the autopay tap, so this page leaves
				// the navigation stack.
				Navigation.PushAsync(accounts);
				Navigation.RemovePage(this);
			}
			catch (Exception ex)
			{
				Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
			}
        }
    }
}
