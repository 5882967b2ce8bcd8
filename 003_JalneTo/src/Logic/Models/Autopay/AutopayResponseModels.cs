using System;
using JalneTo.Logic.Models.Payment;

namespace JalneTo.Logic.Models.Autopay
{
    /// <summary>
    /// Reply to turning autopay on after a payment; Message is shown to the user.
    /// </summary>
    public class ActivateAutopayResponseModel
    {
        public long AutopayId { get; set; }
        public DateTime? RunDate { get; set; }
        public double Amount { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Reply to adding or editing an autopay.
    /// </summary>
    public class SaveAutopayResponseModel
    {
        public long AutopayId { get; set; }
        public DateTime? RunDate { get; set; }
        public double Amount { get; set; }
        public string Message { get; set; }
        public FeeModel FeeDisclosure { get; set; }
    }

    /// <summary>
    /// Reply to moving the next autopay run; AfterDueDate tells the new date is past the due date.
    /// </summary>
    public class RescheduleAutopayResponseModel
    {
        public bool AfterDueDate { get; set; }
        public long AutopayId { get; set; }
        public DateTime RunDate { get; set; }
        public double Amount { get; set; }
        public string Message { get; set; }
    }
}
