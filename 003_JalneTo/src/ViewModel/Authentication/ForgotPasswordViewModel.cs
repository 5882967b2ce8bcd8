/*
 * Drives a password-reset screen where the user types an email address or phone number into one
 * field. Submit copies that text into both fields of a SendOneTimePasswordCommand. Validate keeps
 * whichever field passes its format check, and the request is sent through
 * CustomerApiRequestExecuter. On a successful result the code-entry view is pushed with the same
 * command and result. IsBusy is the shared flag that blocks overlapping submits and feeds the
 * rounded button's enabled state, while dialogs report validation failures, server error text and
 * exceptions.
 */
using HttpServiceStack.Executer;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Commands;
using JalneTo.Logic.Commands.Authentication;
using System.Net;
using JalneTo.Api;
using JalneTo.Utility;
using JalneTo.View.Authentication;
using JalneTo.ViewModel.UserControls;
using JalneTo.Resources;
using Strings = JalneTo.Resources.Strings;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// View model bound to the forgot-password page; its texts come from Strings resources, set
    /// once in the constructor or again on each read of UcRoundedButton.
    /// </summary>
    public class ForgotPasswordViewModel : BaseViewModel
    {
        #region Variable
        /// <summary>
        /// Raw text from the single input field; it may hold an email address or a phone number,
        /// and Submit decides which through Validate.
        /// </summary>
        private string _userData;

        private double _logoHeight;
        private double _logoWidth;

        private string _restPasswordUserConfLabel;
        private string _forgotPasswordPageTitle;
        private string _labelTextEnterPhoneOrEmail;
        private string _buttonTextResetPassword;

        /// <summary>
        /// Guards Submit against re-entry: ShowAPIIndicator sets it and HideAPIIndicator clears it
        /// on every exit path after it was set, including the catch block.
        /// </summary>
        private bool _isBusy = false;
        private UcRoundedButtonViewModel _ucRoundedButton = null;
        /// <summary>
        /// Request payload shared with the verification view: Submit fills it, Validate blanks the
        /// unused field, and the same instance is handed on after success.
        /// </summary>
        private SendOneTimePasswordCommand _forgotPasswordCommand = null;
        private AuthenticationCommandInvoker _authenticationCommandInvoker = null;

        #endregion Variable

        #region Properties

        public double LogoHeight
        {
            get { return _logoHeight; }
            set
            {
                this.SetValue(ref _logoHeight, value);
            }
        }

        public double LogoWidth
        {
            get { return _logoWidth; }
            set
            {
                this.SetValue(ref _logoWidth, value);
            }
        }

        public SendOneTimePasswordCommand ForgotPasswordCommand
        {
            get { return _forgotPasswordCommand; }
            set
            {
                this.SetValue(ref _forgotPasswordCommand, value);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                this.SetValue(ref _isBusy, value);
            }
        }

        public string UserData
        {
            get { return _userData; }
            set
            {
                this.SetValue(ref _userData, value);
            }
        }

        public string RestPasswordUserConfLabel
        {
            get { return _restPasswordUserConfLabel; }
            set
            {
                this.SetValue(ref _restPasswordUserConfLabel, value);
            }
        }

        public string ForgotPasswordPageTitle
        {
            get { return _forgotPasswordPageTitle; }
            set
            {
                this.SetValue(ref _forgotPasswordPageTitle, value);
            }
        }

        public string LabelTextEnterPhoneOrEmail
        {
            get { return _labelTextEnterPhoneOrEmail; }
            set
            {
                this.SetValue(ref _labelTextEnterPhoneOrEmail, value);
            }
        }

        public string ButtonTextResetPassword
        {
            get { return _buttonTextResetPassword; }
            set
            {
                this.SetValue(ref _buttonTextResetPassword, value);
            }
        }
        public UcRoundedButtonViewModel UcRoundedButton
        {
            get
            {
                // Created lazily on the first read, then the same instance is reused.
                if (_ucRoundedButton == null)
                {
                    _ucRoundedButton = new UcRoundedButtonViewModel();

                }
                // Every read of this property reassigns the command and text and copies IsBusy
                // into IsButtonEnabled, so the button is disabled while a request runs.
                _ucRoundedButton.ButtonCommand = new Command(async (obj) => await Submit());
                _ucRoundedButton.ButtonText = Strings.ButtonSubmitTitle;
                _ucRoundedButton.IsButtonEnabled = IsBusy;
                return _ucRoundedButton;
            }
            set
            {
                this.SetValue(ref _ucRoundedButton, value);
            }
        }
        #endregion Properties

        #region Constructors

        INavigation _navigation = null;

        /// <summary>
        /// The navigation is kept for the API executer and for pushing the next page. The email
        /// argument only seeds ForgotPasswordCommand; Submit overwrites Email with UserData before
        /// anything is sent.
        /// </summary>
        public ForgotPasswordViewModel(INavigation navigation, string email)
        {
            _navigation = navigation;

            _authenticationCommandInvoker = new AuthenticationCommandInvoker();

            // SetUI is async void, so the constructor does not wait for it, and its failures end
            // in a dialog rather than reaching the caller.
            SetUI();

            this.ForgotPasswordCommand = new SendOneTimePasswordCommand();
            this.ForgotPasswordCommand.Email = email;

            ButtonTextResetPassword = Strings.ButtonTextResetPassword;
            RestPasswordUserConfLabel = Strings.RestPasswordUserConfLabel;
            ForgotPasswordPageTitle = Strings.ForgotPasswordPageTitle;
            LabelTextEnterPhoneOrEmail = Strings.LabelTextEnterPhoneOrEmail;

            // Runs the same Submit handler as the rounded button's command, for bindings outside
            // that control.
            this.SendOneTimesPasswordCommand = new Command(async (obj) => await Submit());
        }
        #region Button Commands
        public ICommand SendOneTimesPasswordCommand { get; private set; }


        /// <summary>
        /// Runs the whole reset request. Calls made while IsBusy is true do nothing, and any
        /// exception hides the indicator and shows a generic error with the stack trace.
        /// </summary>
        private async Task Submit()
        {
            try
            {
                // Both fields get the same text so that Validate can test it as either kind; the
                // one that does not match is cleared there.
                ForgotPasswordCommand.Email = UserData;
                ForgotPasswordCommand.PhoneNumber = UserData;

                if (!IsBusy)
                {
                    ShowAPIIndicator();

                    if (!(await Validate()))
                    {
                        HideAPIIndicator();
                        return;
                    }

                    // The server's text is shown first; the code-entry page is opened only when
                    // a code was sent.
                    CommandResult result = await new CustomerApiRequestExecuter(_navigation).ForgotPassword(ForgotPasswordCommand);
                    HideAPIIndicator();
                    if (result != null)
                    {
                        if (!(string.IsNullOrEmpty(result.Error)))
                        {
                            await Dialog.ShowInformationDialog(Strings.PopHeaderResetPasswordMessage, result.Error);
                        }
                    }
                    // A null result or a false Status stops here, after any error text was shown,
                    // so the page stays open for another try.
                    if (result == null || !result.Status)
                    {
                        return;
                    }

                    // The verification view receives the command as validated, with only one of
                    // Email or PhoneNumber left non-empty.
                    ValidateVerificationCodeView view = new ValidateVerificationCodeView(ForgotPasswordCommand, result);
                    await _navigation.PushAsync(view);
                    return;
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns true as soon as one format matches, checking email first. For example, text that
        /// fails IsValidEmail but passes IsValidPhoneNumber ends with Email set to "" and
        /// PhoneNumber kept, and the method returns true. Blank input and input matching neither
        /// format each show their own dialog and return false.
        /// </summary>
        private async Task<bool> Validate()
        {
            bool validationResult = true;
            string emailInvalidErr = string.Empty;

            // Both fields hold the same UserData, so this is true only when the input is null,
            // empty or whitespace; the message names the email label.
            if (string.IsNullOrWhiteSpace(ForgotPasswordCommand.Email) && string.IsNullOrWhiteSpace(ForgotPasswordCommand.PhoneNumber))
            {
                await Dialog.ShowInformationDialog(string.Format(Strings.REQUIRD_FEILD_EXPERESSION, Strings.LabelTextEmail));
                return false;
            }

            if (CommonUtility.IsValidEmail(ForgotPasswordCommand.Email))
            {
                ForgotPasswordCommand.PhoneNumber = "";
                return true;
            }
            else
            {
                validationResult = false;
            }

            if (CommonUtility.IsValidPhoneNumber(ForgotPasswordCommand.PhoneNumber))
            {
                ForgotPasswordCommand.Email = "";
                return true;
            }
            else
            {
                validationResult = false;
            }

            if (!validationResult)
                await Dialog.ShowInformationDialog(Strings.ErrorInvalidPhoneNumberOrEmail);

            return validationResult;
        }

        /// <summary>
        /// Maps the HTTP status in ErrorCode to a message: 400 and 404 each get a specific text,
        /// and any other code gets the generic processing error.
        /// </summary>
        private async Task ProcessErrorResponse(HttpRequestCallResult response)
        {
            switch (response.ErrorCode)
            {
                case (int)System.Net.HttpStatusCode.BadRequest:
                    await Dialog.ShowInformationDialog(Strings.ErrorInvalidRequest);
                    break;
                case (int)System.Net.HttpStatusCode.NotFound:
                    await Dialog.ShowInformationDialog(Strings.EmailAddressIsNotAssosicated);
                    break;
                default:
                    await Dialog.ShowInformationDialog(Strings.ErrorProcessingRequest);
                    break;
            }
        }
        #endregion Button Commands 

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Sets IsBusy before the request; reading UcRoundedButton here also reassigns its command
        /// and text.
        /// </summary>
        private void ShowAPIIndicator()
        {
            this.IsBusy = true;
            this.UcRoundedButton.IsButtonEnabled = true;
        }

        private void HideAPIIndicator()
        {
            this.IsBusy = false;
            this.UcRoundedButton.IsButtonEnabled = false;
        }

        /// <summary>
        /// Copies the logo size into the backing fields directly instead of through LogoHeight and
        /// LogoWidth. If GetLogoSize throws, the error dialog is shown and both sizes stay at zero.
        /// </summary>
        private async void SetUI()
        {
            try
            {
                var size = CommonUtility.GetLogoSize();
                _logoHeight = size.Height;
                _logoWidth = size.Width;

            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        #endregion Private Methods
    }
}
