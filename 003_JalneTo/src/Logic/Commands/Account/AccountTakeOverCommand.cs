namespace JalneTo.Logic.Commands.Account
{
    /// <summary>
    /// Takes over an account another user pays; PrimaryWalletId 0 names no wallet.
    /// </summary>
    public class AccountTakeOverCommand : CommandBase
    {
        public string AccountNumber { get; set; }
        public long ConfId { get; set; }
        public long EntityId { get; set; }
        public long PrimaryWalletId { get; set; }
    }
}
