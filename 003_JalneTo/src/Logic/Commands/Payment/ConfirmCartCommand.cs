using JalneTo.Logic.Models.Payment;

namespace JalneTo.Logic.Commands.Payment
{
    /// <summary>
    /// A built cart on its way to confirmation: the account, the amount, the chosen wallet and
    /// what the payment pages show about the biller.
    /// </summary>
    public class ConfirmCartCommand : CommandBase
    {
        public string AccountNumber { get; set; }
        public double Amount { get; set; }
        public int ConfId { get; set; }
        public long EntityId { get; set; }
        public long WalletId { get; set; }
        public string EntityName { get; set; }
        public string PhoneNumber { get; set; }
        public string ServiceAddress { get; set; }
        public FeeModel FeeDisclosure { get; set; }
        public bool IsAmountEditable { get; set; }
        public bool IsController { get; set; }
        public bool IsEntityDueUponReceipt { get; set; }
        public bool Is_Applepay_Available { get; set; }
        public bool Is_GooglePay_Available { get; set; }
    }
}
