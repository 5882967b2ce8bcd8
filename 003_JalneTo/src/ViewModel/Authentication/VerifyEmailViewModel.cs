/*
 * Drives the page shown after sign-up and keeps the e-mail in a ResendVerifyEmailCommand. Two
 * lazily built controls do the work: a link that runs Resend, and a rounded button that pops back
 * to the root page. Both go through AuthenticationHelper.Run. Resend holds IsBusy during the API
 * call and confirms a sent link with a dialog that names the address.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// View model for the verify-e-mail page: sends the verification link again, or goes back to
    /// the login page.
    /// </summary>
    public class VerifyEmailViewModel : BaseViewModel
    {
        private readonly INavigation _navigation;
        private bool _isBusy;
        /// <summary>
        /// Holds the address given to the constructor. Resend sends this object as it is and reads
        /// its Email for the confirmation text.
        /// </summary>
        private ResendVerifyEmailCommand _resendVerifyEmailCommand;
        private UcLinkButtonViewModel _ucResendConfirmation;
        private UcRoundedButtonViewModel _ucRoundedButton;

        public VerifyEmailViewModel(INavigation navigation, string email)
        {
            _navigation = navigation;
            ResendVerifyEmailCommand = new ResendVerifyEmailCommand { Email = email };
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public ResendVerifyEmailCommand ResendVerifyEmailCommand
        {
            get { return _resendVerifyEmailCommand; }
            set { SetValue(ref _resendVerifyEmailCommand, value); }
        }

        public UcLinkButtonViewModel UcResendConfirmation
        {
            get
            {
                // Built on first read and cached, so every read returns the same control and
                // command.
                if (_ucResendConfirmation == null)
                {
                    _ucResendConfirmation = new UcLinkButtonViewModel
                    {
                        LinkButtonText = Strings.LinkButtonTitleClickHere,
                        LinkButtonCommand = new Command(async () => await AuthenticationHelper.Run(Resend))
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
                    // Also created once; this button makes no API call and only pops to the root
                    // page.
                    _ucRoundedButton = new UcRoundedButtonViewModel
                    {
                        ButtonText = Strings.ButtonLoginTitle,
                        ButtonCommand = new Command(async () => await AuthenticationHelper.Run(() => _navigation.PopToRootAsync()))
                    };
                }
                return _ucRoundedButton;
            }
        }

        /// <summary>
        /// ResendVerifyEmail shows a failure itself; a sent link is confirmed here.
        /// </summary>
        private async Task Resend()
        {
            // Ignores taps while a resend is in flight.
            if (IsBusy)
                return;

            IsBusy = true;
            bool sent = await new CustomerApiRequestExecuter(_navigation).ResendVerifyEmail(ResendVerifyEmailCommand);
            // Cleared before the check, so after a failed send the user can tap again.
            IsBusy = false;
            if (sent)
                await Dialog.ShowInformationDialog($"{Strings.LabelTextWeHaveSentConfirmationEmailTo} {ResendVerifyEmailCommand.Email}");
        }
    }
}
