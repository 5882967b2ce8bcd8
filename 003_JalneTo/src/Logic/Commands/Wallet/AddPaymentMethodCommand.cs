/*
 * Holds a payment method as the add-method page collects it: card details, bank details, a billing
 * name and address, plus email and phone. Most strings go through SetValue and start as empty
 * strings; EntityId, MethodType, AccountType and Business are plain auto-properties. No field is
 * checked against another here, so matching ConfirmAccountNumber or choosing between card and bank
 * fields is not done in this class.
 */
namespace JalneTo.Logic.Commands.Wallet
{
    /// <summary>
    /// A new payment method as typed: card fields and bank fields sit side by side, MethodType
    /// tells which set counts, and the billing address is used when IsDefaultBillingAddress is off.
    /// </summary>
    public class AddPaymentMethodCommand : CommandBase
    {
        /// <summary>
        /// Starts true, so the typed billing address counts only after a page turns this off.
        /// </summary>
        private bool _isDefaultBillingAddress = true;
        /// <summary>
        /// Every string field starts as string.Empty, so an untouched field reads "" rather than
        /// null; IsNullOrEmpty covers both.
        /// </summary>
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
        private string _state = string.Empty;
        private string _city = string.Empty;
        private string _email = string.Empty;
        private string _phone = string.Empty;

        /// <summary>
        /// EntityId 0 ties the method to no biller.
        /// </summary>
        public long EntityId { get; set; }
        /// <summary>
        /// No initializer, so null until set, unlike the SetValue-backed strings.
        /// </summary>
        public string MethodType { get; set; }

        public string NameOnCard
        {
            get { return _nameOnCard; }
            set { SetValue(ref _nameOnCard, value); }
        }

        public string CardNumber
        {
            get { return _cardNumber; }
            set { SetValue(ref _cardNumber, value); }
        }

        /// <summary>
        /// Expiry month and year are strings while CardInfo holds ints: ExpiryMonth 7 becomes "7"
        /// through ToString, without a leading zero unless a format such as "D2" is used.
        /// </summary>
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

        /// <summary>
        /// Kept as text, so leading zeros survive; "012345678" as a number would lose its first
        /// digit.
        /// </summary>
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
        /// Stored separately; nothing in this class compares it with AccountNumber.
        /// </summary>
        public string ConfirmAccountNumber
        {
            get { return _confirmAccountNumber; }
            set { SetValue(ref _confirmAccountNumber, value); }
        }

        /// <summary>
        /// AccountType and Business, like EntityId and MethodType above, are plain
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

        /// <summary>
        /// Text keeps a leading zero, e.g. "01234", which an int would turn into 1234.
        /// </summary>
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

        /// <summary>
        /// Stored as typed; no format is applied here.
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { SetValue(ref _phone, value); }
        }
    }
}
