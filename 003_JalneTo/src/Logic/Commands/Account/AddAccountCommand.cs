namespace JalneTo.Logic.Commands.Account
{
    /// <summary>
    /// Adds the account found by LocateAccountCommand.
    /// </summary>
    public class AddAccountCommand : CommandBase
    {
        public LocateAccountCommand LocateAccountCommand { get; set; }
        public bool PaperLess { get; set; }
        public bool TakeOver { get; set; }
        public string AmountDue { get; set; }
    }
}
