namespace JalneTo.Logic.Commands.Account
{
    /// <summary>
    /// Names the bill whose details are requested.
    /// </summary>
    public class AccountDetailsCommand : CommandBase
    {
        public long EbillId { get; set; }
    }
}
