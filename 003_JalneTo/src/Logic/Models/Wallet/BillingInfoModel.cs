using JalneTo.Logic.Models.Accounts;

namespace JalneTo.Logic.Models.Wallet
{
    /// <summary>
    /// The billing name, address and contact of a payment method or of the user's default billing.
    /// </summary>
    public class BillingInfoModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BusinessName { get; set; }
        public FullAddressModel Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }
}
