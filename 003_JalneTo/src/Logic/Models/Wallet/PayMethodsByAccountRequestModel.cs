namespace JalneTo.Logic.Models.Wallet
{
    /// <summary>
    /// The account whose usable payment methods are listed; EntityName and PhoneNumber are copied
    /// onto each listed method.
    /// </summary>
    public class PayMethodsByAccountRequestModel
    {
        public string AccountNumber { get; set; }
        public int ConfId { get; set; }
        public long EntityId { get; set; }
        public string EntityName { get; set; }
        public string PhoneNumber { get; set; }
    }
}
