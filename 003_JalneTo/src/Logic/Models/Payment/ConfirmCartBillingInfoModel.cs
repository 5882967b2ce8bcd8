/*
 * Billing name and postal address for cart confirmation, held as plain text properties.
 */
namespace JalneTo.Logic.Models.Payment
{
    public class ConfirmCartBillingInfoModel
    {
        public string Name { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }
    }
}
