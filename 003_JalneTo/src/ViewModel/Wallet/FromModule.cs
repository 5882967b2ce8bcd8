/*
 * Lists four source modules numbered from 1, so the default value 0 matches no member.
 */
namespace JalneTo.ViewModel.Wallet
{
    public enum FromModule
    {
        Wallet = 1,
        Account = 2,
        AutoPay = 3,
        ReplacePaymentMethod = 4
    }
}
