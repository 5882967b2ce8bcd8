namespace JalneTo.Logic.Commands.Account
{
    /// <summary>
    /// Names the account to remove.
    /// </summary>
    public class RemoveAccountCommand : CommandBase
    {
        public long AccountId { get; set; }
    }
}
