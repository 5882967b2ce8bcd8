/*
 * View model for the screen shown after an account is added. It builds a success message and two
 * rounded buttons. "Not now" pops back to the root page. "Set up autopay" looks up any existing
 * autopay for the account and entity. If another payer controls that autopay, a take-over popup
 * appears, and a confirming result sends a take-over request before setup continues. SaveAutoPay
 * then builds a SaveAutopayCommand and opens the scheduling page modally. IsBusy is raised around
 * API calls, and an "AddAccountSuccess" message returns to the root.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Utility;
using JalneTo.View;
using JalneTo.View.Autopay;
using JalneTo.View.AutoPay;
using JalneTo.ViewModel.AutoPay;
using JalneTo.View.UserPopups;

namespace JalneTo.ViewModel.Accounts
{
    using JalneTo.Logic.Commands.Account;
    using JalneTo.Logic.Commands.Autopay;
    using JalneTo.Logic.Models.Accounts;
    using JalneTo.Logic.Models.Autopay;
    using JalneTo.Logic.Models.Profile;
    using JalneTo.Logic.Repository;
    using JalneTo.ViewModel.UserControls;

    public class AddAccountSuccessViewModel : BaseViewModel
    {
        bool _isBusy = false;
        INavigation _navigation = null;
        string _successMessage = null;

        UcRoundedButtonViewModel _ucRoundedButtonNotNow = null;
        UcRoundedButtonViewModel _ucRoundedButtonSetupAutoPay = null;

        ProfileRepository _profileRepository = null;

        AddAccountSuccessModel _addAccountSuccessModel = null;

        private readonly AutopayCommandInvoker _autopayCommandInvoker = null;

        public AddAccountSuccessViewModel(INavigation navigation, AddAccountSuccessModel addAccountSuccessModel)
        {

            // The repository supplies the profile email that SaveAutoPay copies into the autopay
            // command.
            _profileRepository = new ProfileRepository();

            _navigation = navigation;
            _addAccountSuccessModel = addAccountSuccessModel;
            _autopayCommandInvoker = new AutopayCommandInvoker();

            // Any string-sent "AddAccountSuccess" message pops this navigation stack to its root.
            // The returned task is not awaited inside the handler.
            MessagingCenter.Subscribe<string>(this, "AddAccountSuccess", (sender) =>
            {
                _navigation.PopToRootAsync();
            });
        }

        public AddAccountSuccessModel AddAccountSuccessModel
        {
            get { return _addAccountSuccessModel; }
            set
            {
                SetValue(ref _addAccountSuccessModel, value);
            }
        }

        public string SuccesMessage
        {
            get
            {
                // The getter rebuilds the text from the bill type name, account number and entity
                // name on every read, so a value given to the setter is replaced on the next read.
                // AddAccountSuccessModel and its BillType must be non-null here.
                _successMessage = string.Format(Resources.Strings.MessageAddAccountSuccess, AddAccountSuccessModel.BillType.Name, AddAccountSuccessModel.AccountNumber, AddAccountSuccessModel.EntityName);

                return _successMessage;
            }
            set
            {
                SetValue(ref _successMessage, value);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                SetValue(ref _isBusy, value);
            }
        }

        public UcRoundedButtonViewModel UcRoundedButtonNotNow
        {
            get
            {
                if (_ucRoundedButtonNotNow == null)
                {
                    _ucRoundedButtonNotNow = new UcRoundedButtonViewModel();
                }

                // The button instance is created once, but each read of this property assigns a
                // new Command and resets the text and the disabled state.
                _ucRoundedButtonNotNow.ButtonCommand = new Command(async (obj) => await NotNow());
                _ucRoundedButtonNotNow.ButtonText = Resources.Strings.ButtonTitleCapsNotNow;
                _ucRoundedButtonNotNow.IsButtonEnabled = false;

                return _ucRoundedButtonNotNow;
            }
            set
            {
                SetValue(ref _ucRoundedButtonNotNow, value);
            }
        }
        public UcRoundedButtonViewModel UcRoundedButtonSetupAutoPay
        {
            get
            {
                if (_ucRoundedButtonSetupAutoPay == null)
                {
                    _ucRoundedButtonSetupAutoPay = new UcRoundedButtonViewModel();
                }

                // As with the Not Now button, every read reassigns the command, the text and
                // IsButtonEnabled = false on the same cached instance.
                _ucRoundedButtonSetupAutoPay.ButtonCommand = new Command(async (obj) => await SetAutoPay());
                _ucRoundedButtonSetupAutoPay.ButtonText = Resources.Strings.ButtonTitleCapsSetupAutoPay;
                _ucRoundedButtonSetupAutoPay.IsButtonEnabled = false;

                return _ucRoundedButtonSetupAutoPay;

            }
            set
            {
                SetValue(ref _ucRoundedButtonSetupAutoPay, value);
            }
        }
        private async Task NotNow()
        {
            try
            {
                await _navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                // A failed pop shows the generic error message, with the stack trace passed as the
                // dialog detail.
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task<bool> AccountTakeOverPopUp(AddAccountSuccessModel autopayDetails)
        {
            // The closure captures this local, so it belongs to one popup. After the first
            // confirmation it blocks repeated confirmations from that popup.
            bool ispopup = true;
            var accountTakeOverPopup = new AccountTakeOverPopupView(Resources.Strings.AccountTakeOverTitle, Resources.Strings.AccountTakeOverMessage);
            await PopupNavigation.PushAsync(accountTakeOverPopup);
            // The subscription is keyed on the take-over title string, and the ispopup flag lets
            // only the first confirming result run the take-over for this popup. An earlier
            // popup's subscription is removed first, so it cannot run the take-over as well.
            MessagingCenter.Unsubscribe<AccountTakeOverPopupViewModel>(this, Resources.Strings.AccountTakeOverTitle);
            MessagingCenter.Subscribe<AccountTakeOverPopupViewModel>(this, Resources.Strings.AccountTakeOverTitle, (sender) =>
            {
                // Only a positive DialogResult starts the take-over. A negative result leaves the
                // subscription in place until the next popup replaces it.
                if (sender.DialogResult && ispopup)
                {
                    ispopup = false;
                    var accountTakeOverCommand = new AccountTakeOverCommand();
                    accountTakeOverCommand.AccountNumber = autopayDetails.AccountNumber;
                    accountTakeOverCommand.ConfId = autopayDetails.BillType.Id;
                    accountTakeOverCommand.EntityId = autopayDetails.EntityId;
                    accountTakeOverCommand.PrimaryWalletId = 0;
                    // The take-over and the setup that follows it start here without the message
                    // handler waiting for them.
                    CallSaveAutoPay(accountTakeOverCommand);
                }
            });

            // The method returns true as soon as the popup is shown. It does not wait for the
            // user's choice, because the rest of the work happens in the handler above.
            return true;
        }

        private async Task SetAutoPay()
        {
            try
            {
                // As in the autopay list: an autopay that another payer controls is taken over
                // (after the popup's OK) before the setup goes on.
                AutopayListingModel autopay = await new AutopaysRepository().GetAutopaysByAccountNumber(AddAccountSuccessModel.AccountNumber.Replace(".", string.Empty).Replace("-", string.Empty), AddAccountSuccessModel.EntityId);
                // A take-over is needed only when an autopay exists with a master id and this user
                // is not its controller. A missing autopay, or one this user controls, goes
                // straight to SaveAutoPay.
                if (autopay != null && autopay.IsController == false && autopay.ApMasterId != null)
                {
                    await AccountTakeOverPopUp(AddAccountSuccessModel);
                    // Returning here leaves SaveAutoPay to the popup handler, so setup does not
                    // run before the take-over is confirmed.
                    return;
                }
                await SaveAutoPay();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }



        private async Task CallSaveAutoPay(AccountTakeOverCommand accountTakeOverCommand)
        {
            ShowAPIIndicator();
            // AccountTakeOver yields a bool. False shows the generic error with an empty detail
            // and stops. True continues to SaveAutoPay.
            var resultTakeOver = await new MobileApiRequestExecuter().AccountTakeOver(accountTakeOverCommand);
            HideAPIIndicator();
            if (!resultTakeOver)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, string.Empty);
            }
            else
                await SaveAutoPay();

        }

        private async Task SaveAutoPay()
        {
            try
            {
                AutopaysRepository autopaysRepository = new AutopaysRepository();
                // The account number is normalized by removing dots and dashes, so "12.345-6" is
                // looked up as "123456". The command uses the same normalized form.
                AutopayListingModel autopay = await autopaysRepository.GetAutopaysByAccountNumber(AddAccountSuccessModel.AccountNumber.Replace(".", string.Empty).Replace("-", string.Empty), AddAccountSuccessModel.EntityId);

                SaveAutopayCommand saveAutopayCommand = new SaveAutopayCommand();
                saveAutopayCommand.AccountNumber = AddAccountSuccessModel.AccountNumber.Replace(".", string.Empty).Replace("-", string.Empty);
                saveAutopayCommand.ConfId = AddAccountSuccessModel.BillType.Id;
                saveAutopayCommand.EntityId = AddAccountSuccessModel.EntityId;
                // With an existing autopay, the command carries its master id and due-upon-receipt
                // flag. Without one, those fields stay at their defaults.
                if (autopay != null)
                {
                    saveAutopayCommand.AutopayId = autopay.ApMasterId;
                    saveAutopayCommand.IsEntityDueUponReceipt = autopay.IsEntityDueUponReceipt;
                }
                ShowAPIIndicator();
                // The profile is read before ReloadProfileDetails runs, so the email comes from
                // the data held before the reload.
                ProfileModel profileData = _profileRepository.GetProfileDetails();
                await _profileRepository.ReloadProfileDetails();
                HideAPIIndicator();
                // The email is copied only when it is non-blank, so a null profile or blank email
                // leaves Email unset.
                if (profileData != null && !string.IsNullOrWhiteSpace(profileData.Email))
                {
                    saveAutopayCommand.Email = profileData.Email;
                }
                AddAutopayPaymentMethodsView navigatPage = new AddAutopayPaymentMethodsView(saveAutopayCommand, true);
                // The scheduling page is wrapped in a NavigationPage so the modal has its own
                // navigation stack, and it receives the command built above.
                await _navigation.PushModalAsync(new NavigationPage(new ScheduledViewNew(saveAutopayCommand)));

            }
            catch (Exception ex)
            {
                // Clears the busy flag in case the exception came after ShowAPIIndicator but
                // before HideAPIIndicator.
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void ShowAPIIndicator()
        {
            // Bound views show their activity indicator through IsBusy, which raises a change
            // notification via SetValue.
            IsBusy = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
    }
}
