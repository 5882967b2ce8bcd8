using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Authentication;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// Second step of the password reset: the code sent by text or e-mail is checked, then the new
    /// password page opens. The page fills UserData from an incoming text message.
    /// </summary>
    public class ValidateVerificationCodeViewModel : BaseViewModel
    {
        private readonly INavigation _navigation;
        private readonly SendOneTimePasswordCommand _command;
        private string _userData;
        private bool _isBusy;
        private UcRoundedButtonViewModel _ucRoundedButton;

        /// <summary>
        /// commandResult is the answer to the first send; ForgotPassword has already shown it.
        /// </summary>
        public ValidateVerificationCodeViewModel(INavigation navigation, SendOneTimePasswordCommand command, CommandResult commandResult)
        {
            _navigation = navigation;
            _command = command;
            SendOneTimePasswordsCommand = new Command(async () => await AuthenticationHelper.Run(Resend));
        }

        public ICommand SendOneTimePasswordsCommand { get; private set; }

        /// <summary>
        /// The verification code.
        /// </summary>
        public string UserData
        {
            get { return _userData; }
            set { SetValue(ref _userData, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public UcRoundedButtonViewModel UcRoundedButton
        {
            get
            {
                if (_ucRoundedButton == null)
                {
                    _ucRoundedButton = new UcRoundedButtonViewModel
                    {
                        ButtonText = Strings.ButtonSubmitTitle,
                        ButtonCommand = new Command(async () => await AuthenticationHelper.Run(Verify))
                    };
                }
                return _ucRoundedButton;
            }
        }

        /// <summary>
        /// Listens for the code's text message while the page is shown.
        /// </summary>
        public void ScreenAppreared()
        {
            DependencyService.Get<IListenToSmsRetriever>()?.ListenToSmsRetriever();
        }

        /// <summary>
        /// SendOneTimePassword shows the server's answer itself.
        /// </summary>
        private async Task Resend()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            await new CustomerApiRequestExecuter(_navigation).SendOneTimePassword(_command);
            IsBusy = false;
        }

        private async Task Verify()
        {
            if (IsBusy || !await AuthenticationHelper.Check(string.IsNullOrWhiteSpace(UserData) ? Strings.LabelEntersixDigitCodeText : null))
                return;

            IsBusy = true;
            bool verified = await new CustomerApiRequestExecuter(_navigation).VerifyOneTimePassword(new VerifyOneTimePasswordCommand
            {
                Email = _command.Email,
                PhoneNumber = _command.PhoneNumber,
                OneTimePassword = UserData.Trim()
            });
            IsBusy = false;
            if (verified)
                await _navigation.PushAsync(new ResetPasswordView(_command));
        }
    }
}
