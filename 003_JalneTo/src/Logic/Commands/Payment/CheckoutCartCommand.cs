/*
 * Carries what is needed to pay a confirmed cart: account, amounts, wallet, billing info and
 * service address, with an optional date for a later payment.
 */
using System;
using JalneTo.Logic.Models.Payment;

namespace JalneTo.Logic.Commands.Payment
{
    /// <summary>
    /// Pays a confirmed cart now, or on Scheduled_Date when it is set.
    /// </summary>
    public class CheckoutCartCommand : CommandBase
    {
        public string AccountNumber { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// Carried apart from Amount; nothing here derives one from the other.
        /// </summary>
        public double TotalAmount { get; set; }
        public int ConfId { get; set; }
        public long EntityId { get; set; }
        public long WalletId { get; set; }
        public DateTime? Scheduled_Date { get; set; }
        public ConfirmCartBillingInfoModel BillingInfo { get; set; }
        public string ServiceAddress { get; set; }
        public bool IsController { get; set; }
        public bool IsEntityDueUponReceipt { get; set; }
    }
}
