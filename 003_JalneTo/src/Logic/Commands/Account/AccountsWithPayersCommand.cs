namespace JalneTo.Logic.Commands.Account
{
    /// <summary>
    /// Adds an account that already has payers, identified by its bill.
    /// </summary>
    public class AccountsWithPayersCommand : CommandBase
    {
        public string AmountDue { get; set; }
        public long EbillId { get; set; }
        public bool PaperLess { get; set; }
        public string ServiceAddress { get; set; }
        public bool TakeOver { get; set; }
    }
}
