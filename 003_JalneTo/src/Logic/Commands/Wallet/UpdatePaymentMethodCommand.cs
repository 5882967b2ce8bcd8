using System.Collections.Generic;
using JalneTo.Logic.Models.Wallet;

namespace JalneTo.Logic.Commands.Wallet
{
    /// <summary>
    /// Holds the edits to one stored payment method. Card fields and bank fields sit side by side,
    /// and nothing here clears one set when the other is filled.
    /// </summary>
    public class UpdatePaymentMethodCommand : CommandBase
    {
        /// <summary>
        /// Starts true, so a new command uses the default billing address until a caller clears it.
        /// Every string field below starts empty rather than null.
        /// </summary>
        private bool _isDefaultBillingAddress = true;
        private string _nameOnCard = string.Empty;
        private string _cardNumber = string.Empty;
        private string _cardExpirationMonth = string.Empty;
        private string _cardExpirationYear = string.Empty;
        private string _cardSecurityCode = string.Empty;
        private string _firstName = string.Empty;
        private string _lastName = string.Empty;
        private string _zipCode = string.Empty;
        private string _address = string.Empty;
        private string _routingNumber = string.Empty;
        private string _bankName = string.Empty;
        private string _accountNumber = string.Empty;
        private string _confirmAccountNumber = string.Empty;
        private string _lastFour = string.Empty;
        private string _state = string.Empty;
        private string _city = string.Empty;
        private string _email = string.Empty;
        private string _phone = string.Empty;
        private string _bussinessName = string.Empty;
        /// <summary>
        /// The three association lists start null, not empty, so readers must check for null before
        /// enumerating them until a caller assigns a list.
        /// </summary>
        IEnumerable<AssociateAutopayModel> _associateAutopays = null;
        IEnumerable<AssociatePayByTextModel> _associatePayByTextModels = null;
        IEnumerable<AssociateScheduledPaymentModel> _associateScheduledPaymentModels = null;

        /// <summary>
        /// The field initializers above set every default; the constructor adds none.
        /// </summary>
        public UpdatePaymentMethodCommand()
        {

        }

        public long WalletId { get; set; }
        public long EntityId { get; set; }
        public string MethodType { get; set; }

        public string NameOnCard
        {
            get { return _nameOnCard; }
            set { SetValue(ref _nameOnCard, value); }
        }

        public string BusinessName
        {
            get { return _bussinessName; }
            set { SetValue(ref _bussinessName, value); }
        }

        public string CardNumber
        {
            get { return _cardNumber; }
            set { SetValue(ref _cardNumber, value); }
        }

        public string LastFour
        {
            get { return _lastFour; }
            set { SetValue(ref _lastFour, value); }
        }
        
        public string CardExpirationMonth
        {
            get { return _cardExpirationMonth; }
            set { SetValue(ref _cardExpirationMonth, value); }
        }

        public string CardExpirationYear
        {
            get { return _cardExpirationYear; }
            set { SetValue(ref _cardExpirationYear, value); }
        }

        public string CardSecurityCode
        {
            get { return _cardSecurityCode; }
            set { SetValue(ref _cardSecurityCode, value); }
        }

        public string RoutingNumber
        {
            get { return _routingNumber; }
            set { SetValue(ref _routingNumber, value); }
        }

        public string BankName
        {
            get { return _bankName; }
            set { SetValue(ref _bankName, value); }
        }

        public string AccountNumber
        {
            get { return _accountNumber; }
            set { SetValue(ref _accountNumber, value); }
        }

        /// <summary>
        /// Kept apart from AccountNumber; nothing in this class checks that the two match.
        /// </summary>
        public string ConfirmAccountNumber
        {
            get { return _confirmAccountNumber; }
            set { SetValue(ref _confirmAccountNumber, value); }
        }

        /// <summary>
        /// AccountType and Business, like WalletId, EntityId and MethodType above, are plain
        /// auto-properties, so assigning them skips SetValue and raises no change through it.
        /// </summary>
        public string AccountType { get; set; }
        public bool Business { get; set; }

        public bool IsDefaultBillingAddress
        {
            get { return _isDefaultBillingAddress; }
            set { SetValue(ref _isDefaultBillingAddress, value); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { SetValue(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { SetValue(ref _lastName, value); }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set { SetValue(ref _zipCode, value); }
        }

        public string Address
        {
            get { return _address; }
            set { SetValue(ref _address, value); }
        }

        public string State
        {
            get { return _state; }
            set { SetValue(ref _state, value); }
        }
        public string City
        {
            get { return _city; }
            set { SetValue(ref _city, value); }
        }
        public string Email
        {
            get { return _email; }
            set { SetValue(ref _email, value); }
        }

        public string Phone
        {
            get { return _phone; }
            set { SetValue(ref _phone, value); }
        }
        
        public IEnumerable<AssociateAutopayModel> AssociateAutopays
        {
            get { return _associateAutopays; }
            set { SetValue(ref _associateAutopays, value); }
        }

        public IEnumerable<AssociatePayByTextModel> AssociatePayByTextModels
        {
            get { return _associatePayByTextModels; }
            set { SetValue(ref _associatePayByTextModels, value); }
        }

        public IEnumerable<AssociateScheduledPaymentModel> AssociateScheduledPaymentModels
        {
            get { return _associateScheduledPaymentModels; }
            set { SetValue(ref _associateScheduledPaymentModels, value); }
        }
    }
}
