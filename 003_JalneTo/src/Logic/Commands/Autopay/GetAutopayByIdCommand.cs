/*
 * Carries only the id of the autopay record to fetch.
 */
namespace JalneTo.Logic.Commands.Autopay
{
    public class GetAutopayByIdCommand : CommandBase
    {
        public long AutopayId { get; set; }
    }
}
