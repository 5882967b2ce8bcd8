namespace JalneTo.Logic.Commands.Wallet
{
    /// <summary>
    /// Looks up the bank of a routing number.
    /// </summary>
    public class GetBankNameByRoutingNumberCommand : CommandBase
    {
        public string RoutingNumber { get; set; }
    }
}
