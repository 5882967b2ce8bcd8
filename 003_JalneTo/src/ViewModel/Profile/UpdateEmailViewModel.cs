/*
 * Takes a new e-mail address bound into ChangeEmailCommand, checks it locally and sends it through
 * CustomerApiRequestExecuter. On success the confirmation page is pushed with the same address; on
 * a server error this view model shows nothing further. IsBusy, set by ShowAPIIndicator and
 * cleared by HideAPIIndicator, stops a second submit while a request runs.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Profile;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Profile;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Profile
{
    /// <summary>
    /// View model for the change-email page: checks the new address, asks the server to send a
    /// verification link to it and opens the confirmation page.
    /// </summary>
    public class UpdateEmailViewModel : BaseViewModel
    {
        private INavigation _navigation = null;

        private bool _isBusy = false;

        private ChangeEmailCommand _changeEmailCommand = null;

        private UcRoundedButtonViewModel _ucRoundedUpdateEmailButton = null;

        public UpdateEmailViewModel(INavigation navigation)
        {
            _navigation = navigation;
            // Created empty so the entry field has an object to bind into before the user types.
            ChangeEmailCommand = new ChangeEmailCommand();
        }

        #region Bindable Object
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }

        public ChangeEmailCommand ChangeEmailCommand
        {
            get { return _changeEmailCommand; }
            set { SetValue(ref _changeEmailCommand, value, nameof(ChangeEmailCommand)); }
        }

        public UcRoundedButtonViewModel UcRoundedUpdateEmailButton
        {
            get
            {
                if (_ucRoundedUpdateEmailButton == null)
                {
                    _ucRoundedUpdateEmailButton = new UcRoundedButtonViewModel();
                }
                // Each read rebuilds the command and copies IsBusy into IsButtonEnabled.
                _ucRoundedUpdateEmailButton.ButtonCommand = new Command(async (obj) => await UpdateEmail());
                _ucRoundedUpdateEmailButton.ButtonText = Strings.ButtonSubmitTitle;
                _ucRoundedUpdateEmailButton.IsButtonEnabled = IsBusy;
                return _ucRoundedUpdateEmailButton;
            }
        }
        #endregion

        #region Private Methods
        private async Task UpdateEmail()
        {
            try
            {
                if (IsBusy)
                    return;

                // Blank is checked before format, so an empty field gets the required-field
                // message and not the invalid-address one.
                if (string.IsNullOrWhiteSpace(ChangeEmailCommand.NewEmail))
                {
                    await Dialog.ShowInformationDialog(string.Format(Strings.REQUIRD_FEILD_EXPERESSION, Strings.LabelTextEmail));
                    return;
                }
                if (!CommonUtility.IsValidEmail(ChangeEmailCommand.NewEmail))
                {
                    await Dialog.ShowInformationDialog(Strings.ErrorInvalidEmailAddress);
                    return;
                }

                ShowAPIIndicator();
                // The executer shows the server's error itself.
                var result = await new CustomerApiRequestExecuter(_navigation).ChangeEmail(ChangeEmailCommand);
                HideAPIIndicator();

                // The result is tested for null as well as Status; either failure leaves the user
                // on this page.
                if (result != null && result.Status)
                {
                    // The address passed on is the one just sent, so the confirmation names what
                    // the server received.
                    await _navigation.PushAsync(new UpdateEmailSuccessView(ChangeEmailCommand.NewEmail));
                }
            }
            catch (Exception ex)
            {
                // Cleared here too, so a thrown request does not leave IsBusy set and block every
                // later submit.
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void ShowAPIIndicator()
        {
            IsBusy = true;
            UcRoundedUpdateEmailButton.IsButtonEnabled = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
            UcRoundedUpdateEmailButton.IsButtonEnabled = false;
        }
        #endregion
    }
}
