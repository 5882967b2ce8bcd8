/*
 * Bank account edit page. Its Save button copies the personal/business and checking/savings
 * toggles onto the inherited command, then runs the shared Save with the "bank" type and the bank
 * checks. Its Delete button runs the shared Delete. Loading, sending and navigation all sit in
 * EditPaymentMethodViewModel.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.Resources;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Wallet
{
    /// <summary>
    /// View model of the bank account edit page.
    /// </summary>
    public class EditBankingMethodViewModel : EditPaymentMethodViewModel
    {
        public EditBankingMethodViewModel(INavigation navigation, long walletId) : base(navigation, walletId, false)
        {
            UcRoundedEditBankMethod = new UcRoundedButtonViewModel
            {
                ButtonText = Strings.ButtonSaveTitle,
                ButtonCommand = new Command(async (obj) => await SaveBankingMethod())
            };
            UcRoundedDeleteBankMethod = new UcRoundedButtonViewModel
            {
                ButtonText = Strings.ButtonDeleteTitle,
                ButtonCommand = new Command(async (obj) => await Delete())
            };
        }

        public UcRoundedButtonViewModel UcRoundedEditBankMethod { get; private set; }

        public UcRoundedButtonViewModel UcRoundedDeleteBankMethod { get; private set; }

        private async Task SaveBankingMethod()
        {
            // The same mapping as the add page: personal/business and checking/savings.
            PaymentMethodCommand.Business = !IsPersonalAccount;
            // Any toggle state but checking goes as "savings". Fill reads every type but "savings"
            // back as checking, so an unchanged account keeps its type.
            PaymentMethodCommand.AccountType = IsCheckingAccount ? "checking" : "savings";
            await Save("bank", ValidateBankingDetails);
        }
    }
}
