namespace JalneTo.Logic.Commands.Payment
{
    /// <summary>
    /// Names the account a payment cart is built for.
    /// </summary>
    public class BuildCartCommand : CommandBase
    {
        public string AccountNumber { get; set; }
        public int ConfId { get; set; }
        public long EntityId { get; set; }
    }
}
