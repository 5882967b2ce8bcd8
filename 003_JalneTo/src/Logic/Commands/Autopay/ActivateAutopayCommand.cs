namespace JalneTo.Logic.Commands.Autopay
{
    /// <summary>
    /// Turns on autopay right after a payment; PayBeforeDays is stepped on the summary page.
    /// </summary>
    public class ActivateAutopayCommand : CommandBase
    {
        private int _payBeforeDays;

        public string AccountNumber { get; set; }
        public int ConfId { get; set; }
        public long EntityId { get; set; }
        public long WalletId { get; set; }
        public bool IsEntityDueUponReceipt { get; set; }

        public int PayBeforeDays
        {
            get => _payBeforeDays;
            set => SetValue(ref _payBeforeDays, value);
        }
    }
}
