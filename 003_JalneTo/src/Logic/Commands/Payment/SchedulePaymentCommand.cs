/*
 * Describes one payment request for a date, with amounts as doubles and the due date kept as text.
 */
using System;

namespace JalneTo.Logic.Commands.Payment
{
    /// <summary>
    /// A payment to be made on OrderDate.
    /// </summary>
    public class SchedulePaymentCommand : CommandBase
    {
        public string AccountNumber { get; set; }
        public double Amount { get; set; }
        public double TotalAmount { get; set; }
        /// <summary>
        /// A long here but an int on the cart commands and SaveAutopayCommand, so copying from
        /// those widens and copying back needs a cast.
        /// </summary>
        public long ConfId { get; set; }
        public long EntityId { get; set; }
        public long WalletId { get; set; }
        public DateTime? OrderDate { get; set; }
        public string Due_Date { get; set; }
        public bool IsPayNow { get; set; }
        public bool Is_Autopay { get; set; }
    }
}
