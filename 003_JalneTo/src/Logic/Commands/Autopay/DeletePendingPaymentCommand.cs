/*
 * Holds the confirmation number, kept as a string and set once through the constructor, of the
 * pending payment to delete.
 */
namespace JalneTo.Logic.Commands.Autopay
{
    public class DeletePendingPaymentCommand : CommandBase
    {
        public DeletePendingPaymentCommand(string confirmationNumber)
        {
            ConfirmationNumber = confirmationNumber;
        }
        public string ConfirmationNumber { get; set; }
    }
}
