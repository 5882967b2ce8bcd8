namespace JalneTo.Logic.Commands.Wallet
{
    /// <summary>
    /// Removes a wallet; ReplaceWithWalletId 0 names no wallet to move its uses to.
    /// </summary>
    public class DeletePaymentMethodCommand : CommandBase
    {
        public long WalletId { get; set; }
        public long ReplaceWithWalletId { get; set; }
    }
}
