/*
 * Drives the code-entry step. The constructor shows the server's answer to the code request,
 * VerifyCode sends the typed code and pops back when it is accepted, and ResendCode asks for a new
 * code for the same number. Results surface through bound flags rather than dialogs: IsVerified,
 * ShowMessage, DuplicateMobileNumber, Message and the prompt label. Both server calls share
 * IsBusy, and each returns at once while a call is running.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands;
using JalneTo.Logic.Commands.Profile;
using JalneTo.Resources;
using JalneTo.Service.Models.Profile;
using JalneTo.Utility;
using JalneTo.View.Profile;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Profile
{
    /// <summary>
    /// View model for the page where the texted code is entered (typed, or filled in by the SMS
    /// receiver). A verified code returns to the page that asked for the number.
    /// </summary>
    public class VerifyMobileViewModel : BaseViewModel
    {
        private INavigation _navigation = null;

        /// <summary>
        /// The number the first code went to; ResendCode requests the new code for it.
        /// </summary>
        private string _mobileNumber = null;

        private bool _isBusy = false;

        private string _otp = null;

        private string _message = null;

        private bool _showMessage = false;

        private bool _isVerified = false;

        private bool _duplicateMobileNumber = false;

        private string _labelTextPleaseentertheOTPtoverify = null;

        private UcLinkButtonViewModel _ucResendConfirmation = null;

        private UcRoundedButtonViewModel _ucRoundedButton = null;

        /// <summary>
        /// Passes a null result, so ShowCodeResult returns at once and every message field stays
        /// unset.
        /// </summary>
        public VerifyMobileViewModel(INavigation navigation, string mobileNumber)
            : this(navigation, mobileNumber, null, null)
        {
        }

        /// <param name="result">The answer to the code request, with its GenerateVerificationCodeResponse.</param>
        public VerifyMobileViewModel(INavigation navigation, string mobileNumber, CommandResult result, VerifyMobileView page)
        {
            _navigation = navigation;
            _mobileNumber = mobileNumber;
            // Fills the message fields from the code request before any user action.
            ShowCodeResult(result);
        }

        #region Bindable Object
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }

        public string OTP
        {
            get { return _otp; }
            set { SetValue(ref _otp, value, nameof(OTP)); }
        }

        /// <summary>
        /// The server's text about the code request; shown when the number belongs to another account.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { SetValue(ref _message, value, nameof(Message)); }
        }

        /// <summary>
        /// True after a code was refused; with IsVerified it shows the wrong-code message.
        /// </summary>
        public bool ShowMessage
        {
            get { return _showMessage; }
            set { SetValue(ref _showMessage, value, nameof(ShowMessage)); }
        }

        /// <summary>
        /// True once a code has been checked.
        /// </summary>
        public bool IsVerified
        {
            get { return _isVerified; }
            set { SetValue(ref _isVerified, value, nameof(IsVerified)); }
        }

        public bool DuplicateMobileNumber
        {
            get { return _duplicateMobileNumber; }
            set { SetValue(ref _duplicateMobileNumber, value, nameof(DuplicateMobileNumber)); }
        }

        public string LabelTextPleaseentertheOTPtoverify
        {
            get { return _labelTextPleaseentertheOTPtoverify; }
            set { SetValue(ref _labelTextPleaseentertheOTPtoverify, value, nameof(LabelTextPleaseentertheOTPtoverify)); }
        }

        public UcLinkButtonViewModel UcResendConfirmation
        {
            get
            {
                if (_ucResendConfirmation == null)
                {
                    // Built once, unlike UcRoundedButton: its command and text are never replaced,
                    // and only its enabled flag changes later, through the indicator methods.
                    _ucResendConfirmation = new UcLinkButtonViewModel
                    {
                        LinkButtonText = Strings.LinkButtonTitleClickHere,
                        LinkButtonCommand = new Command(async (obj) => await ResendCode())
                    };
                }
                return _ucResendConfirmation;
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
                // Rebuilt on each read, with IsButtonEnabled copied from IsBusy then.
                _ucRoundedButton.ButtonCommand = new Command(async (obj) => await VerifyCode());
                _ucRoundedButton.ButtonText = Strings.ButtonSubmitTitle;
                _ucRoundedButton.IsButtonEnabled = IsBusy;
                return _ucRoundedButton;
            }
        }
        #endregion

        #region Private Methods
        private void ShowCodeResult(CommandResult result)
        {
            // Null when there is no result or its Data holds another type; the fields then keep
            // their values.
            var response = result?.Data as GenerateVerificationCodeResponse;
            if (response == null)
                return;

            DuplicateMobileNumber = response.DuplicateMobileNumber;
            Message = response.Message;
            // A duplicate number blanks the prompt but keeps Message. For example,
            // DuplicateMobileNumber true with a server text shows that text only through Message.
            LabelTextPleaseentertheOTPtoverify = response.DuplicateMobileNumber ? string.Empty : response.Message;
        }

        private async Task VerifyCode()
        {
            try
            {
                if (IsBusy)
                    return;

                // A blank code is treated as a wrong one without a server call: both flags go
                // true, which shows the wrong-code message.
                if (string.IsNullOrWhiteSpace(OTP))
                {
                    IsVerified = ShowMessage = true;
                    return;
                }

                ShowAPIIndicator();
                // Null means the executer has already shown the server's error.
                var response = await new CustomerApiRequestExecuter(_navigation).VerifyMobileNumber(
                    new VerifyMobileNumberCommand { VerificationCode = OTP.Trim() });
                HideAPIIndicator();

                if (response == null)
                    return;

                // Set only after a real answer. ShowMessage follows the answer, so a refused code
                // shows the message and an accepted one clears it.
                IsVerified = true;
                ShowMessage = !response.Verified;
                if (response.Verified)
                {
                    // When this page came from the mobile number page, that page was already
                    // removed, so the pop lands on the page that asked for the number.
                    await _navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task ResendCode()
        {
            try
            {
                if (IsBusy)
                    return;

                ShowAPIIndicator();
                var result = await new CustomerApiRequestExecuter(_navigation).GenerateMobileVerificationCode(
                    new GenerateMobileVerificationCodeCommand { MobileNumber = _mobileNumber });
                HideAPIIndicator();

                // The old code and message flags are cleared before the result is checked, so even
                // a failed resend leaves a blank form with no message.
                OTP = null;
                IsVerified = ShowMessage = false;
                if (result.Status)
                {
                    // Only a successful answer replaces the prompt and duplicate fields.
                    ShowCodeResult(result);
                }
                else if (!string.IsNullOrEmpty(result.Error))
                {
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
            // Both the submit button and the resend link are updated, since either one starts a
            // server call guarded by IsBusy.
            IsBusy = true;
            UcRoundedButton.IsButtonEnabled = true;
            UcResendConfirmation.IsLinkButtonEnabled = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
            UcRoundedButton.IsButtonEnabled = false;
            UcResendConfirmation.IsLinkButtonEnabled = false;
        }
        #endregion
    }
}
