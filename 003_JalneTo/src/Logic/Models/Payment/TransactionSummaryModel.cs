/*
 * Summarizes a transaction: its amount, payment method type, last four digits or account number,
 * related identifiers, and whether it succeeded.
 */
namespace JalneTo.Logic.Models.Payment
{
    public class TransactionSummaryModel
    {
        public double Amount { get; set; }
        public string LastFour { get; set; }
        public string PaymentMethodType { get; set; }
        public string AccountNumber { get; set; }
        public long EntityId { get; set; }
        public long WalletId { get; set; }
        public long ConfirmId { get; set; }
        public long TransactionId { get; set; }
        public bool IsTransactionSuccessful { get; set; }
    }
}
