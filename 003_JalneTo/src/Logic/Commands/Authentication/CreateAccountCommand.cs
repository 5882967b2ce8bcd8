/*
 * Carries the fields of a new-account request to AuthenticationCommandInvoker, which copies them
 * into a User body for the Create call.
 */
namespace JalneTo.Logic.Commands.Authentication
{
    public class CreateAccountCommand : CommandBase
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BusinessName { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null, so an unset PostalCode reads as empty. It
        /// reads as null only if null is assigned.
        /// </summary>
        private string _postalCode = string.Empty;
        public string PostalCode
        {
            get
            {
                // Trims on every read, not on write. A stored " 12345 " is returned as "12345",
                // and null passes through unchanged.
                if (_postalCode != null)
                {
                    return _postalCode.Trim();
                }
                else
                {
                    return _postalCode;
                }
            }
            set
            {
                _postalCode = value;
            }
        }
        private string _email = string.Empty;
        public string Email
        {
            get
            {
                // Follows the same trim-on-read rule as PostalCode, so the email sent in the
                // create request has no surrounding spaces.
                if (_email != null)
                {
                    return _email.Trim();
                }
                else
                {
                    return _email;
                }
            }
            set
            {
                _email = value;
            }
        }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }

        public bool IsUpdateAutopayWallet { get; set; }

        public bool EmailEbillNotifications { get; set; }
        public bool EmailAutopayNotifications { get; set; }
        public bool EmailPaymentNotifications { get; set; }
        public bool TextEbillNotifications { get; set; }
        public bool TextAutopayNotifications { get; set; }
        public bool TextPaymentNotifications { get; set; }
        public bool MobileVerified { get; set; }
    }
}
