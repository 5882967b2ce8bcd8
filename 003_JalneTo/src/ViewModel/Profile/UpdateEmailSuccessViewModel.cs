/*
 * Shows the address a verification link was sent to and offers one button that opens the device's
 * mail app through a platform service found with DependencyService. IsBusy is set around the
 * launch and reset in finally, whether the launch succeeds or throws.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.Contracts;
using JalneTo.Logic.Commands.Profile;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Profile
{
    /// <summary>
    /// View model for the page that confirms a verification link was sent to the new address and
    /// opens the mail app.
    /// </summary>
    public class UpdateEmailSuccessViewModel : BaseViewModel
    {
        private bool _isBusy = false;

        private UcRoundedButtonViewModel _ucRoundedGoToEmailButton = null;

        public UpdateEmailSuccessViewModel(INavigation navigation, string changeEmail)
        {
            // The command object only carries the address for display; nothing here sends it.
            ChangeEmailCommand = new ChangeEmailCommand { NewEmail = changeEmail };
        }

        #region Bindable Object
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }

        /// <summary>
        /// Holds the new address the page names.
        /// </summary>
        public ChangeEmailCommand ChangeEmailCommand { get; private set; }

        public UcRoundedButtonViewModel UcRoundedGoToEmailButton
        {
            get
            {
                if (_ucRoundedGoToEmailButton == null)
                {
                    _ucRoundedGoToEmailButton = new UcRoundedButtonViewModel();
                }
                // Rebuilt on every read; IsButtonEnabled is copied from IsBusy at that moment.
                _ucRoundedGoToEmailButton.ButtonCommand = new Command(async (obj) => await GoToEmail());
                _ucRoundedGoToEmailButton.ButtonText = Strings.LabelTextEmail;
                _ucRoundedGoToEmailButton.IsButtonEnabled = IsBusy;
                return _ucRoundedGoToEmailButton;
            }
        }
        #endregion

        #region Private Methods
        private async Task GoToEmail()
        {
            try
            {
                IsBusy = true;
                // DependencyService.Get resolves the platform's implementation of the interface.
                // No IsBusy check comes before this, so each tap starts its own launch.
                await DependencyService.Get<ILaunchAppService>().LaunchMailApp();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
