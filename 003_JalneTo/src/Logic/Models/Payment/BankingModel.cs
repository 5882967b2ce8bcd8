/*
 * Describes a saved bank account as a payment method, adding bank name, routing and account
 * numbers, account type and a business flag to PaymentMethodBaseModel. Setting RoutingNumber or
 * AccountNumber also recomputes its masked display text. The Formatted properties therefore follow
 * the last number set, unless they are assigned directly.
 */
namespace JalneTo.Logic.Models.Payment
{
    public class BankingModel : PaymentMethodBaseModel
    {
        private string _bankName;

        public string BankName
        {
            get { return _bankName; }
            set { SetValue(ref _bankName, value); }
        }


        private string _routingNumber;

        public string RoutingNumber
        {
            get { return _routingNumber; }
            set
            {
                SetValue(ref _routingNumber, value);
                // Unlike the account number, the whole routing number goes after the five
                // asterisks, so "123456789" becomes "*****123456789". A null routing number yields
                // just "*****".
                FormattedRoutingNumber = "*****" + _routingNumber;
            }
        }


        private string _accountType;

        public string AccountType
        {
            get { return _accountType; }
            set { SetValue(ref _accountType, value); }
        }


        private string _accountNumber;

        public string AccountNumber
        {
            get { return _accountNumber; }
            set
            {
                // Assigning an account number marks the inherited IsCard flag false before the
                // value is stored.
                IsCard = false;
                SetValue(ref _accountNumber, value);
                // Keeps only the last four digits, e.g. "000123456789" becomes "*****6789"; a null
                // value or one shorter than 4 characters is appended as it is.
                FormattedAccountNumber = "*****" + (_accountNumber == null || _accountNumber.Length < 4
                    ? _accountNumber
                    : _accountNumber.Substring(_accountNumber.Length - 4));
            }
        }


        private bool _business;

        public bool Business
        {
            get { return _business; }
            set { SetValue(ref _business, value); }
        }
        private string _formattedAccountNumber;
        public string FormattedAccountNumber
        {
            get { return _formattedAccountNumber; }
            set { SetValue(ref _formattedAccountNumber, value); }
        }
        private string _formattedRoutingNumber;
        public string FormattedRoutingNumber
        {
            get { return _formattedRoutingNumber; }
            set { SetValue(ref _formattedRoutingNumber, value); }
        }

    }
}
