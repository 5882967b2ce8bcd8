using JalneTo.Logic.Models.Accounts;

namespace JalneTo.Logic.Commands.Account
{
    /// <summary>
    /// Finds an account at a biller; a null BillType is sent as configuration 0.
    /// </summary>
    public class LocateAccountCommand : CommandBase
    {
        public string AccountNumber { get; set; }
        public long EntityId { get; set; }
        public BillTypeModel BillType { get; set; }
        public string BusinessName { get; set; }
    }
}
