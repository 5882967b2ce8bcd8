namespace JalneTo.Logic.Models.Accounts
{
    /// <summary>
    /// The account just added, shown on the success page and used to set up its autopay.
    /// </summary>
    public class AddAccountSuccessModel
    {
        public string AccountNumber { get; set; }
        public BillTypeModel BillType { get; set; }
        public long EntityId { get; set; }
        public string EntityName { get; set; }
    }
}
