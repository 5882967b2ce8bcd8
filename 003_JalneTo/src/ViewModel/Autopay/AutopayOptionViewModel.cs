/*
 * Drives an autopay options screen whose tap gestures open either the autopay setup page or a list
 * of pending payments. The pending list is fetched from the scheduled payment API before
 * navigating. IsBusy is raised around each action so the view can show a busy indicator. Failures
 * are reported through an error dialog that carries the exception's stack trace.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using JalneTo.Api;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Utility;
using JalneTo.View.Autopay;
using Xamarin.Forms;
using JalneTo.Resources;
using JalneTo.View.AutoPay;

namespace JalneTo.ViewModel.AutoPay
{
    public class AutopayOptionViewModel : BaseViewModel
    {

        #region Properties
        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetValue(ref _isBusy, value);
        }

        #region Bindable Commands
        public ICommand PendingPaymentsGestureCommand { get; private set; }
        public ICommand AutoPayGestureCommand { get; private set; }
        public ICommand NotificationSettingGestureCommand { get; private set; }

        #endregion

        #endregion
        INavigation _navigation = null;
        public AutopayOptionViewModel(INavigation navigation)
        {
            _navigation = navigation;

            AutoPayGestureCommand = new Command(async (obj) => await AutoPayTapped());
            PendingPaymentsGestureCommand = new Command(async (obj) => await PendingPaymentsTapped());
        }

        private async Task AutoPayTapped()
        {
            try
            {
                ShowAPIIndicator();
                // The indicator stays on until the push has completed.
                await _navigation.PushAsync(new AutopayView());
                HideAPIIndicator();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task PendingPaymentsTapped()
        {
            try
            {
                ShowAPIIndicator();
                AutopayCommandInvoker _invoker = new AutopayCommandInvoker();
                // The list is loaded first so the pending payments page receives its data in its
                // constructor. A null result leaves the user on this page and only clears the
                // indicator.
                List<PendingPaymentModel> result = await new ScheduledPaymentApiRequestExecuter().GetPendingPayments();
                if (result != null)
                    await _navigation.PushAsync(new PendingPaymentsView(result));
                HideAPIIndicator();
            }
            catch (Exception ex)
            {
                // Cleared here as well because the exception skips the hide call at the end of the
                // try block.
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
    }
}
