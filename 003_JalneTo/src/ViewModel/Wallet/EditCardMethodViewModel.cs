/*
 * Card edit page: the Save button runs the shared Save with the "card" type and the card checks,
 * and the Delete button runs the shared Delete. Unlike the bank page, nothing is copied onto the
 * command first, since Fill puts the card fields on the command itself.
 */
using Xamarin.Forms;
using JalneTo.Resources;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Wallet
{
    /// <summary>
    /// View model of the card edit page.
    /// </summary>
    public class EditCardMethodViewModel : EditPaymentMethodViewModel
    {
        public EditCardMethodViewModel(INavigation navigation, long walletId) : base(navigation, walletId, true)
        {
            UcRoundedEditCardMethod = new UcRoundedButtonViewModel
            {
                ButtonText = Strings.ButtonSaveTitle,
                ButtonCommand = new Command(async (obj) => await Save("card", ValidateCardDetails))
            };
            UcRoundedDeleteCardMethod = new UcRoundedButtonViewModel
            {
                ButtonText = Strings.ButtonDeleteTitle,
                ButtonCommand = new Command(async (obj) => await Delete())
            };
        }

        public UcRoundedButtonViewModel UcRoundedEditCardMethod { get; private set; }

        public UcRoundedButtonViewModel UcRoundedDeleteCardMethod { get; private set; }
    }
}
