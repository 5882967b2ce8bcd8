/*
 * Carries the entity id, Conf_Id and account number used to fetch autopay terms.
 */
namespace JalneTo.Logic.Commands.Autopay
{
    public class GetAutoPayTermsAndConditionsCommand : CommandBase
    {
        public long Entity_Id { get; set; }
        public int Conf_Id { get; set; }
        public string Account_Number { get; set; }
    }
}
