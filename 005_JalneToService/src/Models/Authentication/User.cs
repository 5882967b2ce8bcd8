/*
 * Plain user profile with no JSON attributes, so Newtonsoft uses the property names as keys; it
 * holds contact details, credentials, a business name and per-channel notification flags.
 */
namespace JalneTo.Service.Models.Authentication
{
    public class User 
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        
        /// <summary>
        /// Get-only and constant: it always reports true, has no setter, and an incoming
        /// TermsAccepted value is not stored.
        /// </summary>
        public bool TermsAccepted { get { return true; }}
        public string MobileNumber { get; set; }
        public bool IsUpdateAutopayWallet { get; set; }
        public bool EmailEbillNotifications { get; set; }
        public bool EmailAutopayNotifications { get; set; }
        public bool EmailPaymentNotifications { get; set; }
        public bool TextEbillNotifications { get; set; }
        public bool TextAutopayNotifications { get; set; }
        public bool TextPaymentNotifications { get; set; }
        public bool MobileVerified { get; set; }
        public string BusinessName { get; set; }
    }
}
