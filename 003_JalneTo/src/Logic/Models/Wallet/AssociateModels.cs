using System;

namespace JalneTo.Logic.Models.Wallet
{
    /// <summary>
    /// An autopay that uses a payment method, as primary or as backup.
    /// </summary>
    public class AssociateAutopayModel
    {
        public bool IsPrimaryPaymentMethod { get; set; }
        public long ApMasterId { get; set; }
        public string AccountNumber { get; set; }
        public string PaymentType { get; set; }
        public string EntityName { get; set; }
        public long EntityId { get; set; }
        public int ConfId { get; set; }
        public bool IsAccountBlackListed { get; set; }
    }

    /// <summary>
    /// An account paid by text message with a payment method.
    /// </summary>
    public class AssociatePayByTextModel
    {
        public string Entity_Name { get; set; }
        public string Account_Number { get; set; }
    }

    /// <summary>
    /// A scheduled payment that will be taken from a payment method.
    /// </summary>
    public class AssociateScheduledPaymentModel
    {
        public string Entity_Name { get; set; }
        public DateTime Scheduled_Date { get; set; }
        public decimal Amount { get; set; }
        public string Account_Number { get; set; }
    }
}
