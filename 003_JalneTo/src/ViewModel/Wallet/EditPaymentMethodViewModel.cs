/*
 * Edits a stored card or bank account instead of adding one. The constructor swaps in an
 * UpdatePaymentMethodCommand for the wallet. When the page appears, the wallet is fetched and Fill
 * copies it onto that command and the toggles, and keeps the lists of autopays, pay-by-text and
 * scheduled payments tied to it. Save and Delete, run by the subclasses' buttons, read that same
 * state, so they see only what the last successful load put there. Failures land in the catch
 * blocks, which clear IsBusy and show the error dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Wallet;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Resources;
using JalneTo.Service.Models.Wallet;
using JalneTo.Utility;
using JalneTo.View.Wallet;

namespace JalneTo.ViewModel.Wallet
{
    /// <summary>
    /// What the card and bank edit pages share: the add page's fields and checks, filled from the
    /// stored wallet, saved through UpdatePaymentMethod, and deleted directly or, when autopays,
    /// pay-by-text or scheduled payments use the method, through ConfirmDeleteView.
    /// </summary>
    public abstract class EditPaymentMethodViewModel : AddPaymentMethodViewModel
    {
        private readonly INavigation _navigation;
        private readonly long _walletId;
        /// <summary>
        /// Set only once a wallet has come back; a null answer leaves it false, so the next
        /// appearing fetches again.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// These start empty, so Delete before a load, or after a failed one, finds no ties and
        /// goes straight to the plain confirmation.
        /// </summary>
        private List<AssociateAutopayModel> _associateAutopays = new List<AssociateAutopayModel>();
        private List<AssociatePayByTextModel> _associatePayByTexts = new List<AssociatePayByTextModel>();
        private List<AssociateScheduledPaymentModel> _associateScheduledPayments = new List<AssociateScheduledPaymentModel>();

        protected EditPaymentMethodViewModel(INavigation navigation, long walletId, bool isCard)
            : base(navigation, FromModule.Wallet, 0, isCard)
        {
            _navigation = navigation;
            _walletId = walletId;
            _isEditing = true;
            // Save casts PaymentMethodCommand back to UpdatePaymentMethodCommand, so it must stay
            // this type; the wallet id set here is the one the update names.
            PaymentMethodCommand = new UpdatePaymentMethodCommand { WalletId = walletId };
            IsAddPaymentMethodButtonVisible = false;
            IsTapToScanCardVisibleAddPaymentMethod = false;
            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
        }

        public ICommand OnPageAppearedCommand { get; private set; }

        /// <summary>
        /// Loads the stored method once, so coming back from the CVV help keeps what was typed.
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                if (_isLoaded)
                {
                    return;
                }
                IsBusy = true;
                var wallet = await new MobileApiRequestExecuter().GetWallet(_walletId.ToString());
                if (wallet != null)
                {
                    _isLoaded = true;
                    Fill(wallet);
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // IsBusy is cleared before the dialog so the page is not left busy behind it.
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void Fill(GetWalletresponse wallet)
        {
            var command = PaymentMethodCommand;
            command.NameOnCard = wallet.cardholder_name;
            // The month is nullable: 7 gives "07", and a missing month stays null rather than
            // becoming text.
            command.CardExpirationMonth = wallet.exp_month?.ToString("00");
            // Only two digits are kept: 2027 % 100 = 27 gives "27", and 2005 gives "05".
            command.CardExpirationYear = (wallet.exp_year % 100)?.ToString("00");
            command.RoutingNumber = wallet.bank_routing_number;
            command.BankName = wallet.bank_name;
            // Only the last four digits are stored here; UpdatePaymentMethod sends a number
            // containing "****" as null, which keeps the stored account number.
            command.AccountNumber = "****" + wallet.last_four;
            command.ConfirmAccountNumber = command.AccountNumber;
            // A null or unknown type reads as checking; only "savings" clears the toggle.
            IsCheckingAccount = wallet.bank_account_type != "savings";
            IsPersonalAccount = !wallet.business;

            var billing = wallet.billing_information;
            if (billing != null)
            {
                command.FirstName = billing.FirstName;
                command.LastName = billing.LastName;
                command.Email = billing.Email;
                command.Phone = billing.Phone;
                if (billing.Address != null)
                {
                    // This only turns the flag on; a wallet without an address leaves it as it
                    // was.
                    IsBillingInformationAvailable = true;
                    command.Address = billing.Address.Address;
                    command.City = billing.Address.City;
                    command.State = billing.Address.State;
                    command.ZipCode = billing.Address.Zip;
                    // No match leaves SelectedState null, and Save then falls back to the State
                    // set just above.
                    SelectedState = StateList.FirstOrDefault(state => state.Abbreviations == billing.Address.State);
                }
            }

            // Mapper is AutoMapper's static instance: Reset and Initialize replace its
            // configuration for the whole app. The lock keeps code taking the same MapperLock from
            // reconfiguring it between Initialize and these Map calls.
            lock (JalneTo.Api.APIRequestExecuter.MapperLock)
            {
                Mapper.Reset();
                Mapper.Initialize(cfg =>
                {
                    cfg.CreateMap<AssociateAutopay, AssociateAutopayModel>();
                    cfg.CreateMap<AssociatePayByText, AssociatePayByTextModel>();
                    cfg.CreateMap<AssociateScheduledPayment, AssociateScheduledPaymentModel>();
                });
                // Missing lists map as empty ones, so Delete's Any() checks never meet null.
                _associateAutopays = Mapper.Map<List<AssociateAutopayModel>>(wallet.assoc_auto_pays ?? new List<AssociateAutopay>());
                _associatePayByTexts = Mapper.Map<List<AssociatePayByTextModel>>(wallet.assoc_pay_by_text ?? new List<AssociatePayByText>());
                _associateScheduledPayments = Mapper.Map<List<AssociateScheduledPaymentModel>>(wallet.assoc_scheduled_payments ?? new List<AssociateScheduledPayment>());
            }
        }

        /// <summary>
        /// Checks the fields, sends them as an UpdatePaymentMethodCommand and goes back to the page
        /// that opened the edit page.
        /// </summary>
        protected async Task Save(string methodType, Func<Task<bool>> validate)
        {
            try
            {
                // A failed check returns before IsBusy is set, so nothing is sent.
                if (!await validate())
                {
                    return;
                }
                IsBusy = true;
                PaymentMethodCommand.MethodType = methodType;
                // The picked state wins; with none picked, the State from Fill is sent.
                PaymentMethodCommand.State = SelectedState?.Abbreviations ?? PaymentMethodCommand.State;

                var walletId = await new MobileApiRequestExecuter().UpdatePaymentMethod((UpdatePaymentMethodCommand)PaymentMethodCommand);
                IsBusy = false;
                // A result of 0 or less stays on the page without any message.
                if (walletId > 0)
                {
                    await _navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        protected async Task Delete()
        {
            try
            {
                // Any one tie is enough: the confirm page gets all three lists and the wallet id,
                // and this method calls no delete itself.
                if (_associateAutopays.Any() || _associatePayByTexts.Any() || _associateScheduledPayments.Any())
                {
                    await _navigation.PushAsync(new ConfirmDeleteView(_associateAutopays, _associatePayByTexts, _associateScheduledPayments, _walletId));
                    return;
                }
                if (!await Dialog.ShowConfirmationDialog(Strings.ConfirmDeletePageTitle, Strings.MessageForDedelePayMethodWithoutReplacing))
                {
                    return;
                }
                IsBusy = true;
                var isDeleted = await new MobileApiRequestExecuter().DeletePaymentMethod(new DeletePaymentMethodCommand { WalletId = _walletId });
                IsBusy = false;
                // A false answer leaves the page open with no message.
                if (isDeleted)
                {
                    await Dialog.ShowInformationDialog(Strings.DialogTextDeletePaymentMethodSuccessfully);
                    await _navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
