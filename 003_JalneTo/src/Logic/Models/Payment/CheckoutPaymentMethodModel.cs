/*
 * Flat data shape for the payment method used at checkout, holding card fields (expiry, type, last
 * four) and bank fields (bank name, account type, numbers) side by side. CardType is text here,
 * not the CardTypes enum that CardModel uses.
 */
using JalneTo.Logic.Models.Wallet;

namespace JalneTo.Logic.Models.Payment
{
    public class CheckoutPaymentMethodModel
    {
        public int ExpirationMonth { get; set; }
        public int ExpirationYear { get; set; }
        public string CardType { get; set; }
        public long WalletId { get; set; }
        public string OwnerName { get; set; }
        public string LastFour { get; set; }
        public BillingInfoModel BillingInfo { get; set; }
        public bool? DefaultBilling { get; set; }
        public string WalletName { get; set; }
        public string BankName { get; set; }
        public string AccountType { get; set; }
        public string AccountNumber { get; set; }
        public string RoutingNumber { get; set; }
        public bool Business { get; set; }
    }
}
