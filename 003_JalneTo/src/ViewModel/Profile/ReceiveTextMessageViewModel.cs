/*
 * Lets the user enter the number for text messages and asks the server to send a code to it.
 * MobileNumber mirrors every change into a fresh ProfileModel. SendVerificationCode checks the
 * number and calls the API under the IsBusy guard, and on success the code page takes this page's
 * place on the stack.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Profile;
using JalneTo.Logic.Models.Profile;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Profile;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Profile
{
    /// <summary>
    /// View model for the page where the user enters the mobile number for text messages. It asks
    /// the server to text a code to it and replaces this page with the code page.
    /// </summary>
    public class ReceiveTextMessageViewModel : BaseViewModel
    {
        private INavigation _navigation = null;

        /// <summary>
        /// Kept so this exact page can be removed from the stack once the code page is pushed.
        /// </summary>
        private ReceiveTextMessage _page = null;

        private bool _isBusy = false;

        private string _mobileNumber = null;

        private UcRoundedButtonViewModel _ucRoundedButton = null;

        public ReceiveTextMessageViewModel(INavigation navigation, string mobileNumber, ReceiveTextMessage page)
        {
            _navigation = navigation;
            _page = page;
            // Built with no loaded user, so IsModified turns true once a number is held.
            ProfileData = new ProfileModel(null);
            // Set after ProfileData exists because the MobileNumber setter writes into it; in the
            // other order the setter would hit a null profile.
            MobileNumber = mobileNumber;
        }

        #region Bindable Object
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }

        public ProfileModel ProfileData { get; private set; }

        public string MobileNumber
        {
            get { return _mobileNumber; }
            set
            {
                SetValue(ref _mobileNumber, value, nameof(MobileNumber));
                // Mirrors each entry into the profile model as well as the bound field.
                ProfileData.MobileNumber = value;
            }
        }

        public UcRoundedButtonViewModel UcRoundedButton
        {
            get
            {
                if (_ucRoundedButton == null)
                {
                    _ucRoundedButton = new UcRoundedButtonViewModel();
                }
                // Rebuilt on each read, with IsButtonEnabled copied from IsBusy at that moment.
                _ucRoundedButton.ButtonCommand = new Command(async (obj) => await SendVerificationCode());
                _ucRoundedButton.ButtonText = Strings.ButtonNextTitleCaps;
                _ucRoundedButton.IsButtonEnabled = IsBusy;
                return _ucRoundedButton;
            }
        }
        #endregion

        #region Private Methods
        private async Task SendVerificationCode()
        {
            try
            {
                // While a call is already running, a second tap returns without sending another
                // code.
                if (IsBusy)
                    return;

                // Checked locally first, so a malformed number never reaches the server.
                if (!CommonUtility.IsValidPhoneNumber(MobileNumber))
                {
                    await Dialog.ShowInformationDialog(Strings.ErrorInvalidPhoneNumber);
                    return;
                }

                ShowAPIIndicator();
                var result = await new CustomerApiRequestExecuter(_navigation).GenerateMobileVerificationCode(
                    new GenerateMobileVerificationCodeCommand { MobileNumber = MobileNumber });
                HideAPIIndicator();

                if (result.Status)
                {
                    // This page is taken off the stack, so a verified number returns to the page
                    // that opened it.
                    await _navigation.PushAsync(new VerifyMobileView(MobileNumber, result));
                    // Removal comes after the push, so this page is no longer on top when it is
                    // taken out.
                    _navigation.RemovePage(_page);
                }
                else if (!string.IsNullOrEmpty(result.Error))
                {
                    // A failed request with an empty error text shows nothing.
                    await Dialog.ShowInformationDialog(result.Error);
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void ShowAPIIndicator()
        {
            IsBusy = true;
            UcRoundedButton.IsButtonEnabled = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
            UcRoundedButton.IsButtonEnabled = false;
        }
        #endregion
    }
}
