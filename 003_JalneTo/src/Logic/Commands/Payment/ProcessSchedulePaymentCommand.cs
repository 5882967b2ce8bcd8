namespace JalneTo.Logic.Commands.Payment
{
    /// <summary>
    /// Names the scheduled payment to process now by its confirmation number.
    /// </summary>
    public class ProcessSchedulePaymentCommand : CommandBase
    {
        public string ConfirmationNumber { get; set; }
    }
}
