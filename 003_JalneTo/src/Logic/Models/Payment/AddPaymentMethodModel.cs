/*
 * Holds the form input for adding a payment method: a free-text Type, optional bank or card
 * details, a nickname and billing fields. Bank details, card details and the default-billing flag
 * are stored through SetValue inherited from BaseModel. The other billing fields are plain
 * auto-properties that do not go through it. The nested detail models keep raw text and trim
 * account, routing, card and security-code values only when they are read, so a getter can return
 * text that differs from what was set.
 */
using System;
using JalneTo.Logic.Models.Wallet;

namespace JalneTo.Logic.Models.Payment
{
    public class AddPaymentMethodModel : BaseModel
    {
        public string Type { get; set; }
        /// <summary>
        /// Starts as null, and neither detail object is created here, so a caller must assign
        /// BankDetails or CardDetails before reading their members.
        /// </summary>
        BankDetailsModel _bankDetails = null;
        public BankDetailsModel BankDetails
        {
            get { return _bankDetails; }
            set { SetValue(ref _bankDetails, value); }
        }

        CardDetailsModel _cardDetails = null;
        public CardDetailsModel CardDetails
        {
            get { return _cardDetails; }
            set { SetValue(ref _cardDetails, value); }
        }

        public string Nickname { get; set; }

        public string BillingFirstName { get; set; }

        public string BillingLastName { get; set; }

        public BillingBusinessNameModel BillingBusinessName { get; set; }

        public string BillingAddress { get; set; }

        public string BillingCity { get; set; }

        public string BillingState { get; set; }

        public string BillingZip { get; set; }

        public string BillingPhone { get; set; }

        public string BillingEmail { get; set; }

        /// <summary>
        /// Defaults to true, so a new model treats the billing address as the default until a
        /// caller sets it to false.
        /// </summary>
        private bool _isDefaultBillingAddress = true;
        public bool IsDefaultBillingAddress
        {
            get { return _isDefaultBillingAddress; }
            set { SetValue(ref _isDefaultBillingAddress, value); }
        }

        /// <summary>
        /// Declares no members, so BillingBusinessName carries no data beyond whether it is null.
        /// </summary>
        public class BillingBusinessNameModel
        {
        }
        public class BankDetailsModel : BaseModel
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
                // Trimming happens on read, not on write: setting " 123456789 " stores the padded
                // text, and the getter returns "123456789". A null stays null through the ?.
                // operator.
                get { return _routingNumber?.Trim(); }
                set { SetValue(ref _routingNumber, value); }
            }


            private string _accountNumber;

            public string AccountNumber
            {
                get { return _accountNumber?.Trim(); }
                set { SetValue(ref _accountNumber, value); }
            }


            private string _confirmAccountNumber;

            /// <summary>
            /// Trimmed the same way as AccountNumber, so comparing the two getters ignores spaces
            /// typed before or after either value.
            /// </summary>
            public string ConfirmAccountNumber
            {
                get { return _confirmAccountNumber?.Trim(); }
                set { SetValue(ref _confirmAccountNumber, value); }
            }


            private string _checkingOrSavings;

            public string CheckingOrSavings
            {
                get { return _checkingOrSavings; }
                set { SetValue(ref _checkingOrSavings, value); }
            }


            private string _personalOrBusiness;

            public string PersonalOrBusiness
            {
                get { return _personalOrBusiness; }
                set { SetValue(ref _personalOrBusiness, value); }
            }
        }
        public class CardDetailsModel : BaseModel
        {

            private string _ccNumber;

            public string CcNumber
            {
                get { return _ccNumber?.Trim(); }
                set { SetValue(ref _ccNumber, value); }
            }



            /// <summary>
            /// The expiry month is kept twice, as a nullable int here and as text in CardExpMonth.
            /// Neither setter updates the other, so each must be set on its own.
            /// </summary>
            private int? _ccExpMonth;

            public int? CcExpMonth
            {
                get { return _ccExpMonth; }

                set { SetValue(ref _ccExpMonth, value); }
            }


            private string _cardExpMonth;

            public string CardExpMonth
            {
                get { return _cardExpMonth; }
                set { SetValue(ref _cardExpMonth, value); }

            }


            /// <summary>
            /// The year is split the same way as the month: CcExpYear and CardExpYear are
            /// independent, and neither setter updates the other.
            /// </summary>
            private int? _ccExpYear;

            public int? CcExpYear
            {
                get { return _ccExpYear; }

                set { SetValue(ref _ccExpYear, value); }
            }


            private string _cardExpYear;

            public string CardExpYear
            {
                get { return _cardExpYear; }
                set { SetValue(ref _cardExpYear, value); }

            }


            private string _cardholderName;

            public string CardholderName
            {
                get { return _cardholderName; }
                set { SetValue(ref _cardholderName, value); }
            }

            private string _securityCode;

            public string SecurityCode
            {
                // Like the number fields, the code is trimmed only on read, and a null passes
                // through unchanged.
                get { return _securityCode?.Trim(); }
                set { SetValue(ref _securityCode, value); }
            }
        }
    }
}
