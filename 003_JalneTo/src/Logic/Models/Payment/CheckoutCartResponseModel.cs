using JalneTo.Logic.Models.Payment;

namespace JalneTo.Logic.Models.Payment
{
    /// <summary>
    /// Checkout result holding two separate fee objects, Fee and LANBEVIKFee, plus the identifiers
    /// of the created transaction.
    /// </summary>
    public class CheckoutCartResponseModel
    {
        public FeeModel Fee { get; set; }
        public FeeModel LANBEVIKFee { get; set; }
        public string AccountNumber { get; set; }
        public long WalletId { get; set; }
        public int ConfId { get; set; }
        public long EntityId { get; set; }
        public long TransactionId { get; set; }
        public double Amount { get; set; }
        public CheckoutPaymentMethodModel PaymentMethod { get; set; }
        public bool AutoPayEnabled { get; set; }
        public bool CanHaveAutoPay { get; set; }
        public bool IsEntityDueUponReceipt { get; set; }
        public bool IsController { get; set; }
    }
}
