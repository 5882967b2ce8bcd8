/*
 * Carries no data; its type alone selects the pending-payments request.
 */
namespace JalneTo.Logic.Commands.Autopay
{
    public class GetPendingPaymentsCommand : CommandBase
    {
    }
}
