namespace JalneTo.Logic.Models.Accounts
{
    /// <summary>
    /// Result of looking an account up at a biller: who already pays it and its bill details.
    /// </summary>
    public class LocateAccountModel
    {
        public bool IsPayer { get; set; }
        public bool OtherPayers { get; set; }
        public AccountDetailsModel AccountDetails { get; set; }
        public bool AllowsPaperless { get; set; }
        public bool IsEntityDueUponReceipt { get; set; }
    }

    public class AccountDetailsModel
    {
        public long EbillId { get; set; }
        public string AccountAddress { get; set; }
        public string AccountAddress2 { get; set; }
        public string AccountCity { get; set; }
        public string AccountState { get; set; }
        public string AccountZip { get; set; }
        public string BusinessName { get; set; }
        public string ServiceAddress { get; set; }
        public string CustomerName { get; set; }
        public string AccountText { get; set; }
    }
}
