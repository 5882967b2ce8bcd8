/*
 * Sets the amount rule for an autopay: pay the full amount, pay the full amount capped at a
 * maximum (the limit lock), or pay a fixed set amount. Amounts are kept as strings on the shared
 * SaveAutopayCommand. The constructor turns "0" into an empty string and picks the starting mode
 * from the amounts already on the command, so an existing autopay reopens in its saved mode. Next
 * validates the chosen mode, clears the amounts of modes not chosen, and pushes the payment-method
 * screen with the same command.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Autopay;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Autopay
{
    public class AmountViewModel : BaseViewModel
    {

        #region Virtual ICommand Methods...

        public ICommand ShowFullAmountCommand { get; private set; }

        public ICommand ShowSetAmountCommand { get; private set; }
        public ICommand TappedLimitAmountCommand { get; private set; }
        public ICommand CancelAutopayCommand { get; private set; }

        #endregion

        #region

        private INavigation _navigation = null;

        private SaveAutopayCommand _saveAutopayCommand = null;

        public SaveAutopayCommand SaveAutopayCommand
        {
            get { return _saveAutopayCommand; }
            set { SetValue(ref _saveAutopayCommand, value); }
        }

        /// <summary>
        /// True means full-amount mode and false means set-amount mode. The limit lock is tracked
        /// separately in IsLimitAmountLock.
        /// </summary>
        private bool _isFullAmountShow = true;
        public bool IsFullAmountShow
        {
            get { return _isFullAmountShow; }
            set { SetValue(ref _isFullAmountShow, value); }
        }

        /// <summary>
        /// Empty unless the fee disclosure applies with a positive TransactionLimit. Validate also
        /// fills it when it refuses an amount.
        /// </summary>
        private string _maxWarningMessage = string.Empty;

        public string MaxWarningMessage
        {
            get { return _maxWarningMessage; }
            set { SetValue(ref _maxWarningMessage, value); }
        }

        #endregion...

        #region UserControl ViewModel...

        private UcRoundedButtonViewModel _ucRoundedNextButton = null;

        public UcRoundedButtonViewModel UcRoundedNextButton
        {
            get
            {
                if (_ucRoundedNextButton == null)
                {
                    _ucRoundedNextButton = new UcRoundedButtonViewModel();
                }

                // The getter resets the command and flags on every read, so the button is enabled
                // again after each access.
                _ucRoundedNextButton.ButtonCommand = new Command(async (obj) => await OnNextButtonClicked());
                _ucRoundedNextButton.ButtonText = Strings.ButtonNextTitleCaps;
                _ucRoundedNextButton.IsNextButtonVisible = true;
                _ucRoundedNextButton.IsButtonEnabled = false;

                return _ucRoundedNextButton;
            }
            set { SetValue(ref _ucRoundedNextButton, value); }
        }

        #endregion..

        #region Constructor...

        public AmountViewModel(INavigation navigation, SaveAutopayCommand saveAutopayCommand)
        {
            _navigation = navigation;
            SaveAutopayCommand = saveAutopayCommand;

            // The warning text is prepared only when Autopay is 1, IsLanbevikFee is set and
            // TransactionLimit is positive. The "C" format writes the limit as currency in the
            // current culture.
            if (SaveAutopayCommand.FeeDisclosure != null && SaveAutopayCommand.FeeDisclosure.Autopay == 1 && saveAutopayCommand.FeeDisclosure.IsLanbevikFee)
            {
                if (SaveAutopayCommand.FeeDisclosure.TransactionLimit > 0)
                {
                    MaxWarningMessage = string.Format(Strings.LabelTextFullAmountWarningMessage, SaveAutopayCommand.FeeDisclosure.TransactionLimit.ToString("C"));
                }
            }

            // "0" counts as unset. For example, a stored PayAmount of "0" becomes "" and so cannot
            // pick set-amount mode below.
            SaveAutopayCommand.PayAmount = (SaveAutopayCommand.PayAmount == "0") ? "" : SaveAutopayCommand.PayAmount;
            SaveAutopayCommand.MaxPayAmount = (SaveAutopayCommand.MaxPayAmount == "0") ? "" : SaveAutopayCommand.MaxPayAmount;

            // A positive PayAmount opens set-amount mode. Otherwise a positive MaxPayAmount turns
            // the limit lock on in full-amount mode. Otherwise plain full amount is shown. For
            // example, PayAmount "" with MaxPayAmount "250" opens full amount with the lock on.
            if (!string.IsNullOrEmpty(SaveAutopayCommand.PayAmount) && double.TryParse(SaveAutopayCommand.PayAmount, out double amount) && amount > 0)
            {
                ShowSetAmount();                
            }
            else
            {
                if (double.TryParse(SaveAutopayCommand.MaxPayAmount, out double maxAmount) && maxAmount > 0)
                {
                    IsLimitAmountLock = true;
                }
                ShowFullAmount();
            }

            // The starting mode is applied by calling the methods directly, before the commands
            // exist.
            ShowFullAmountCommand = new Command(ShowFullAmount);
            ShowSetAmountCommand = new Command(ShowSetAmount);
            TappedLimitAmountCommand = new Command(async (obj) => await TappedLimitAmount());
            CancelAutopayCommand = new Command(async (obj) => await CancelAutopay());
        }

        #endregion

        #region Bool...
        private bool _isBusy = false;

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        /// <summary>
        /// When true, Validate checks MaxPayAmount whatever IsFullAmountShow is.
        /// </summary>
        private bool _isLimitAmountLock = false;

        public bool IsLimitAmountLock
        {
            get { return _isLimitAmountLock; }
            set
            {
                SetValue(ref _isLimitAmountLock, value);
            }
        }

        #endregion..


        #region Command Methods....

        /// <summary>
        /// Next Button Clicked
        /// </summary>
        private async Task OnNextButtonClicked()
        {
            try
            {
                if (await Validate())
                {
                    // Only the chosen option's amount is kept: full amount (with or without a
                    // limit) or a set amount.
                    if (IsFullAmountShow || IsLimitAmountLock)
                        SaveAutopayCommand.PayAmount = string.Empty;
                    // With the lock on in set-amount mode, PayAmount is cleared and MaxPayAmount
                    // is kept, so the cap is what moves forward.
                    if (!IsLimitAmountLock)
                        SaveAutopayCommand.MaxPayAmount = string.Empty;
                    await _navigation.PushAsync(new AddAutopayPaymentMethodsView(SaveAutopayCommand, true));
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Validate user input
        /// </summary>
        private async Task<bool> Validate()
        {

            // The lock is checked first, so a set amount is never validated while the lock is on.
            if (IsLimitAmountLock)
            {
                double maxPayAmount = 0;
                // Blank, non-positive or unparsable input is refused.
                if (string.IsNullOrWhiteSpace(SaveAutopayCommand.MaxPayAmount) || !double.TryParse(SaveAutopayCommand.MaxPayAmount, out maxPayAmount) || maxPayAmount <= 0)
                {
                    await Dialog.ShowInformationDialog(Strings.ErrorValidationPleaseEnterFullAmountOrSetAmount);
                    return false;
                }

                // The amount is refused only when it is above a positive TransactionLimit, the
                // IsLanbevikFee flag is set, and the payment screen marked the primary as a card
                // with a warning (IsMaxWarningMessageShow). For example, a cap of 600 with a limit
                // of 500 is refused.
                if (SaveAutopayCommand.FeeDisclosure != null && SaveAutopayCommand.FeeDisclosure.Autopay == 1 && maxPayAmount > SaveAutopayCommand.FeeDisclosure.TransactionLimit &&
                    SaveAutopayCommand.FeeDisclosure.IsLanbevikFee && SaveAutopayCommand.IsMaxWarningMessageShow && SaveAutopayCommand.FeeDisclosure.TransactionLimit > 0)
                {
                    MaxWarningMessage = string.Format(Strings.LabelTextFullAmountWarningMessage, SaveAutopayCommand.FeeDisclosure.TransactionLimit.ToString("C"));
                    await Dialog.ShowInformationDialog(MaxWarningMessage);
                    return false;
                }
            }
            else if (!IsFullAmountShow)
            {
                double payAmount = 0;
                // Set-amount input follows the same rules as the cap: it must be non-blank, parse
                // as a number and be greater than zero.
                if (string.IsNullOrWhiteSpace(SaveAutopayCommand.PayAmount) || !double.TryParse(SaveAutopayCommand.PayAmount, out payAmount) || payAmount <= 0)
                {
                    await Dialog.ShowInformationDialog(Strings.ErrorValidationPleaseEnterSetAmount);
                    return false;
                }

                if (SaveAutopayCommand.FeeDisclosure != null && SaveAutopayCommand.FeeDisclosure.Autopay == 1 && payAmount > SaveAutopayCommand.FeeDisclosure.TransactionLimit &&
                    SaveAutopayCommand.FeeDisclosure.IsLanbevikFee && SaveAutopayCommand.IsMaxWarningMessageShow && SaveAutopayCommand.FeeDisclosure.TransactionLimit > 0)
                {
                    MaxWarningMessage = string.Format(Strings.LabelTextFullAmountWarningMessage, SaveAutopayCommand.FeeDisclosure.TransactionLimit.ToString("C"));
                    await Dialog.ShowInformationDialog(MaxWarningMessage);
                    return false;
                }
            }

            // Plain full-amount mode, with the lock off, reaches this line with no checks at all.
            return true;
        }

        /// <summary>
        /// Calling when Cancel Autopay button was clicked
        /// </summary>
        private async Task CancelAutopay()
        {
            try
            {
                // Pops to the navigation root, which leaves the whole autopay flow rather than
                // just this page.
                await _navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void ShowFullAmount()
        {
            IsFullAmountShow = true;
        }

        private void ShowSetAmount()
        {
            IsFullAmountShow = false;
        }

        /// <summary>
        /// Process when LimitAmountLock clicked
        /// </summary>
        private async Task TappedLimitAmount()
        {
            try
            {
                // Turning the lock off also clears the stored cap. Turning it on keeps whatever
                // value is already there.
                if (IsLimitAmountLock)
                {
                    SaveAutopayCommand.MaxPayAmount = string.Empty;
                }                
                IsLimitAmountLock = !IsLimitAmountLock;
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        #endregion

        #region API Indicator

        /// <summary>
        /// Sets IsBusy, the flag bound to the busy indicator.
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
