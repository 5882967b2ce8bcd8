/*
 * Backs a history options menu: the payment and statement tap commands push HistoryView or
 * StatementView onto the navigation stack, with IsBusy set during the push. A failed push shows a
 * generic error dialog carrying the exception's stack trace.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel;
using JalneTo.View.History;

namespace JalneTo.ViewModel.Profile
{
    public class HistoryOptionViewModel : BaseViewModel
    {
        private bool _isBusy;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetValue(ref _isBusy, value, nameof(IsBusy));
            }
        }
        public ICommand StatementGestureCommand { get; private set; }

        public ICommand PaymentGestureCommand { get; private set; }

        public ICommand NotificationSettingGestureCommand { get; private set; }

        private INavigation _navigation = null;

        public HistoryOptionViewModel(INavigation navigation)
        {
            _navigation = navigation;
            // Each tap command wraps its async handler so the view can bind it as an ICommand.
            PaymentGestureCommand = new Command(async (obj) => await PaymentTapped());
            StatementGestureCommand = new Command(async (obj) => await StatementTapped());
        }

        #region Private Methods

        /// <summary>
        /// PaymentTapped
        /// </summary>
        /// <returns>Task</returns>
        private async Task PaymentTapped()
        {
            try
            {
                // IsBusy is set before the new page is constructed and stays true until PushAsync
                // completes, so the indicator covers both building and pushing the page.
                ShowAPIIndicator();
                await _navigation.PushAsync(new HistoryView());
                HideAPIIndicator();
            } catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// StatementTapped
        /// </summary>
        /// <returns>Task</returns>
        private async Task StatementTapped()
        {
            try
            {
                ShowAPIIndicator();
                // Same flow as the payment tap, but pushing StatementView.
                await _navigation.PushAsync(new StatementView());
                HideAPIIndicator();
            }
            catch (Exception ex)
            {
                // IsBusy is cleared before the dialog, so a failed push leaves no indicator
                // running.
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Api Indicator on
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        /// <summary>
        /// Api Indicator off
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
