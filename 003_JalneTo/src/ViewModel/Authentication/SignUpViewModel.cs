/*
 * Gathers a new account's details in a CreateAccountCommand that the page binds to, checks them,
 * and creates the account through the customer API. The constructor seeds the command and the
 * picker items. It wires three commands, each through AuthenticationHelper.Run: sign-up, and two
 * that push the document page with a terms or privacy title. SignUp runs Validate first, which
 * stops at the first failing field. It then holds IsBusy for the API call and, when a positive
 * account id comes back, pushes the verify-e-mail page with the typed e-mail.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Authentication;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// View model for the sign-up page. A created account goes on to the verify-e-mail page.
    /// </summary>
    public class SignUpViewModel : BaseViewModel
    {
        private readonly INavigation _navigation;
        private bool _isBusy;
        /// <summary>
        /// Only Validate reads it: when true, an empty or whitespace BusinessName fails the check.
        /// </summary>
        private bool _isBusiness;
        private CreateAccountCommand _createAccountCommand;

        public SignUpViewModel(INavigation navigation)
        {
            _navigation = navigation;
            // The API trims BusinessName, so it must never be null.
            CreateAccountCommand = new CreateAccountCommand { BusinessName = string.Empty };
            AccountTypes = new List<string> { Strings.LabelTextPersonal, Strings.LabelTextBusiness };

            SignUpCommand = new Command(async () => await AuthenticationHelper.Run(SignUp));
            TermsAndConditionsCommand = new Command(async () => await ShowDocument(Strings.TermsAndConditionsPageTitle));
            PrivacyPolicyCommand = new Command(async () => await ShowDocument(Strings.PrivacyPolicyPageTitle));
        }

        public ICommand SignUpCommand { get; private set; }
        public ICommand TermsAndConditionsCommand { get; private set; }
        public ICommand PrivacyPolicyCommand { get; private set; }

        /// <summary>
        /// Picker entries; index 1 is business.
        /// </summary>
        public IList<string> AccountTypes { get; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public bool IsBusiness
        {
            get { return _isBusiness; }
            set { SetValue(ref _isBusiness, value); }
        }

        public CreateAccountCommand CreateAccountCommand
        {
            get { return _createAccountCommand; }
            set { SetValue(ref _createAccountCommand, value); }
        }

        private Task ShowDocument(string title)
        {
            // Both document commands share this page and differ only by title; the other two
            // arguments are null.
            return AuthenticationHelper.Run(() => _navigation.PushAsync(new TermsConditionAndPrivacyPolicyView(title, null, null)));
        }

        private async Task<bool> Validate()
        {
            var command = CreateAccountCommand;
            // The nested conditional yields the message for the first failing rule, or null when
            // all pass, so Check gets one message at most. Order: first name, last name, business
            // name (business only), e-mail present, e-mail format, postal code. With a blank last
            // name and a bad e-mail, only the last-name message is produced. The postal code must
            // be five digits, optionally a hyphen and four more: 12345 and 12345-6789 pass; 1234
            // and 123456 fail, and null is matched as empty, so it fails.
            bool isValid = await AuthenticationHelper.Check(
                string.IsNullOrWhiteSpace(command.FirstName) ? AuthenticationHelper.Required(Strings.LabelTextFirstName) :
                string.IsNullOrWhiteSpace(command.LastName) ? AuthenticationHelper.Required(Strings.LabelTextLastName) :
                IsBusiness && string.IsNullOrWhiteSpace(command.BusinessName) ? AuthenticationHelper.Required(Strings.LabelTextBusinessName) :
                string.IsNullOrEmpty(command.Email) ? AuthenticationHelper.Required(Strings.LabelTextEmail) :
                !CommonUtility.IsValidEmail(command.Email) ? Strings.ErrorInvalidEmailAddress :
                !Regex.IsMatch(command.PostalCode ?? string.Empty, @"^\d{5}(-\d{4})?$") ? Strings.ErrorInvalidZipCode :
                null);
            // Because && short-circuits, ValidatePassword is not called unless Check returned
            // true.
            return isValid && await AuthenticationHelper.ValidatePassword(command.Password, command.ConfirmPassword,
                Strings.LabelTextPassword, Strings.LabelTextUpdateConfirmPassword);
        }

        /// <summary>
        /// CreateAccount shows server errors itself and returns 0 for them.
        /// </summary>
        private async Task SignUp()
        {
            // Validation runs before IsBusy is set, and the IsBusy test ignores repeat taps while
            // the request is out.
            if (IsBusy || !await Validate())
                return;

            IsBusy = true;
            long accountId = await new CustomerApiRequestExecuter(_navigation).CreateAccount(CreateAccountCommand);
            IsBusy = false;
            // Zero stands for a server error that was already shown. Only a positive id moves on,
            // passing the e-mail to the next page.
            if (accountId > 0)
                await _navigation.PushAsync(new VerifyEmailView(CreateAccountCommand.Email));
        }
    }
}
