/*
 * Captures a pending payment's confirmation number, amount and date for editing. The constructor
 * converts the confirmation number to long with Convert.ToInt64, so it must hold a numeric value.
 * The amount is taken from Total_To_Account and the date from Order_Date.
 */
using System;
using JalneTo.Logic.Models.Autopay;

namespace JalneTo.Logic.Commands.Autopay
{
    public class EditPendingPaymentCommand : CommandBase
    {
        public EditPendingPaymentCommand(PendingPaymentModel pendingPaymentModel)
        {
            this.Confirmation_Number = Convert.ToInt64(pendingPaymentModel.Confirmation_Num);
            this.Amount = pendingPaymentModel.Total_To_Account;
            this.Schedule_Date = pendingPaymentModel.Order_Date;
        }
        public long Confirmation_Number { get; set; }
        public double Amount { get; set; }
        public DateTime Schedule_Date { get; set; }
    }
}
