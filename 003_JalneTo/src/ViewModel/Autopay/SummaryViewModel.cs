/*
 * Shows a read-only summary of an autopay setup held in a SaveAutopayCommand before it is saved.
 * When the page appears, the command's fields are turned into display strings for the notification
 * addresses, payment method, amount rule and schedule, plus the profile holder's name. The save
 * button sends the command to the mobile API. On a non-null response it broadcasts an AutoPay_Save
 * message, shows the returned message and hides the save option. The terms link fetches autopay
 * terms for the account and opens them in a new page, and cancel unwinds the navigation stack back
 * to an autopay listing or options page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalneTo.Api;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Service.Models.AutoPay;
using JalneTo.Utility;
using JalneTo.View.Autopay;
using JalneTo.View.AutoPay;
using JalneTo.ViewModel.UserControls;
using Xamarin.Forms;

namespace JalneTo.ViewModel.Autopay
{
    public class SummaryViewModel : BaseViewModel
    {
        #region Constructor
        INavigation _navigation = null;
        /// <summary>
        /// The command arrives already filled in. The methods here only read its fields and never
        /// change them.
        /// </summary>
        public SummaryViewModel(INavigation navigation, SaveAutopayCommand saveAutoPayCommand)
        {
            _navigation = navigation;
            _saveAutopayCommand = saveAutoPayCommand;
            _autopayCommandInvoker = new AutopayCommandInvoker();
            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
            CancelAutopayCommand = new Command(async (obj) => await CancelAutoPay());

        }
        #endregion

        #region CommandMethods
        /// <summary>
        /// NavigateToAutoPay runs synchronously, so the try only catches errors raised while
        /// removing pages or sending the redirect.
        /// </summary>
        private async Task CancelAutoPay()
        {
            try
            {
                NavigateToAutoPay();
            }
            catch (Exception e)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, e.StackTrace);
            }
        }
        #endregion

        #region ICommands Properties 
        public ICommand OnPageAppearedCommand { get; private set; }

        public ICommand CancelAutopayCommand { get; private set; }

        private SaveAutopayCommand _saveAutopayCommand = null;
        public SaveAutopayCommand SaveAutopayCommand
        {
            get => _saveAutopayCommand;
            set => SetValue(ref _saveAutopayCommand, value);
        }

        private UcLinkButtonViewModel _ucLinkButtonTermsConditionsCommand = null;
        /// <summary>
        /// Each read of this property reassigns the link's command, text and enabled flag. Values
        /// set on the returned object from outside are therefore replaced on the next read. The
        /// enabled flag copies IsBusy as it is at the moment of that read.
        /// </summary>
        public UcLinkButtonViewModel UcLinkButtonTermsConditionsCommand
        {
            get
            {
                if (_ucLinkButtonTermsConditionsCommand == null)
                {
                    _ucLinkButtonTermsConditionsCommand = new UcLinkButtonViewModel();
                }
                _ucLinkButtonTermsConditionsCommand.LinkButtonCommand = new Command(async (obj) => await TermsConditions());
                _ucLinkButtonTermsConditionsCommand.LinkButtonText = Strings.TermsAndConditionsPageTitle;
                _ucLinkButtonTermsConditionsCommand.IsLinkButtonEnabled = IsBusy;
                return _ucLinkButtonTermsConditionsCommand;
            }
            set
            {
                SetValue(ref _ucLinkButtonTermsConditionsCommand, value);
            }
        }

        private UcRoundedButtonViewModel _ucRoundedSaveAutopayButton = null;
        /// <summary>
        /// As with the terms link, every read reassigns the command and text and sets
        /// IsButtonEnabled to false.
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedSaveAutopayButton
        {
            get
            {
                if (_ucRoundedSaveAutopayButton == null)
                {
                    _ucRoundedSaveAutopayButton = new UcRoundedButtonViewModel();
                }
                _ucRoundedSaveAutopayButton.ButtonCommand = new Command(async (obj) => await SaveAutopay());
                _ucRoundedSaveAutopayButton.ButtonText = Strings.ButtonSaveTitle;
                _ucRoundedSaveAutopayButton.IsButtonEnabled = false;
                return _ucRoundedSaveAutopayButton;
            }
            set
            {
                SetValue(ref _ucRoundedSaveAutopayButton, value);
            }
        }
        #endregion

        #region Private Properties
        private bool _isBusy = false;
        private bool _showSave = true;
        private bool _showMessage = false;
        private AutopayCommandInvoker _autopayCommandInvoker = null;
        #endregion

        #region Public Properties

        public bool ShowSave
        {
            get => _showSave;
            set => SetValue(ref _showSave, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetValue(ref _isBusy, value);
        }
        
        private string _setupAutoPayFor = string.Empty;
        public string SetupAutoPayFor
        {
            get => _setupAutoPayFor;
            set => SetValue(ref _setupAutoPayFor, value);
        }

        private string _paymentFreqency = string.Empty;
        public string PaymentFreqency
        {
            get => _paymentFreqency;
            set => SetValue(ref _paymentFreqency, value);
        }

        private string _paymentAmount = string.Empty;
        public string PaymentAmount
        {
            get => _paymentAmount;
            set => SetValue(ref _paymentAmount, value);
        }

        private string _notification = string.Empty;
        public string Notification
        {
            get => _notification;
            set => SetValue(ref _notification, value);
        }

        private string _paymentMethod = string.Empty;
        public string PaymentMethod
        {
            get => _paymentMethod;
            set => SetValue(ref _paymentMethod, value);
        }

        private string _apiMessage = string.Empty;
        public string ApiMessage
        {
            get => _apiMessage;
            set => SetValue(ref _apiMessage, value);
        }

        public bool ShowMessage
        {
            get => _showMessage;
            set => SetValue(ref _showMessage, value);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Builds every summary string from SaveAutopayCommand, so the command must already be set.
        /// It reloads profile details before reading the holder's name. Any exception raised here,
        /// including one from the reload, propagates to OnPageAppeared, which shows the error
        /// dialog.
        /// </summary>
        private async Task SetSummaryText()
        {
            Notification = string.Format(Strings.LabelTextSendnotificationsto, SaveAutopayCommand.Email);

            // A second address is appended only when it has visible text, joined to the first by
            // the word "and".
            if (!string.IsNullOrWhiteSpace(SaveAutopayCommand.Email2))
            {
                Notification += " and " + SaveAutopayCommand.Email2;
            }
            PaymentMethod = SaveAutopayCommand.PaymentMethod;

            // A fixed PayAmount takes precedence, then a MaxPayAmount cap, else the full amount.
            // Amounts are shown with two decimals, e.g. "12.5" becomes "12.50"; blank or 0 counts
            // as not set.
            if (double.TryParse(SaveAutopayCommand.PayAmount, out double payAmount) && payAmount > 0)
            {
                PaymentAmount = string.Format(Strings.LabelTextPayValue, payAmount.ToString("0.00"));
            }
            else if (double.TryParse(SaveAutopayCommand.MaxPayAmount, out double maxPayAmount) && maxPayAmount > 0)
            {
                PaymentAmount = string.Format(Strings.LabeTextPayFullAmountButNotMoreThan, maxPayAmount.ToString("0.00"));
            }
            else
            {
                PaymentAmount = Strings.LabelTextPayFullAmount;
            }
            // A fixed schedule needs both a nonzero RunPeriod and a nonzero DayOfMonth; otherwise
            // the days-before-due-date wording is used. RunPeriod 1 reads "month" and 12 reads
            // "year". Any other value above 1 reads as a count, so 3 gives "3 months". The start
            // date shown is today's date.
            if (SaveAutopayCommand.RunPeriod != 0 && SaveAutopayCommand.DayOfMonth != 0)
            {
                string month = "month";
                if (SaveAutopayCommand.RunPeriod == 12)
                    month = "year";
                else if (SaveAutopayCommand.RunPeriod > 1)
                    month = SaveAutopayCommand.RunPeriod.ToString() + " months";

                PaymentFreqency = string.Format(Strings.LabeTextPayEveryonDayStarting, month, SaveAutopayCommand.DayOfMonth, DateTime.Now.ToString("MMM dd, yyyy"));
            }
            else
            {
                PaymentFreqency = string.Format(Strings.LabeTextPayDaysBeofreTheDueDate, SaveAutopayCommand.DaysBeforeDueDate);
            }
            // The end date wraps the schedule text built above, so it is added to both kinds of
            // schedule.
            if (SaveAutopayCommand.EndAutoPayDate.HasValue)
                PaymentFreqency = string.Format(Strings.EndingOnMessage, PaymentFreqency, SaveAutopayCommand.EndAutoPayDate.Value.ToString("MMM dd, yyyy"));

            var _profileRepository = new ProfileRepository();
            await _profileRepository.ReloadProfileDetails();
            var profileData = _profileRepository.GetProfileDetails();

            SetupAutoPayFor = profileData.FirstName + " " + profileData.LastName;
        }

        private async Task TermsConditions()
        {
            try
            {
                // Terms are requested for the same conf, account and entity ids as the autopay
                // being set up.
                GetAutoPayTermsAndConditionsCommand command = new GetAutoPayTermsAndConditionsCommand();
                command.Conf_Id = SaveAutopayCommand.ConfId;
                command.Account_Number = SaveAutopayCommand.AccountNumber;
                command.Entity_Id = SaveAutopayCommand.EntityId;

                AutopayCommandInvoker commandInvoker = new AutopayCommandInvoker();

                GetTermsAndConditionsResponse result = await new MobileApiRequestExecuter().GetAutoPayTermsAndConditions(command);

                // A null response opens nothing and shows no message.
                if (result != null)
                {
                    string termsText = result.TermsAndConditions;
                    TermsAndConditionsView termsAndConditions = new TermsAndConditionsView(termsText);
                    await _navigation.PushAsync(termsAndConditions);
                }
            }
            catch (Exception e)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, e.StackTrace);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Method will execute when page appeared
        /// </summary>
        /// <returns>Task</returns>
        private async Task OnPageAppeared()
        {
            try
            {
                await SetSummaryText();
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task SaveAutopay()
        {
            try
            {
                ShowAPIIndicator();
                // The indicator is cleared as soon as the call returns, before the response is
                // checked.
                var result = await new MobileApiRequestExecuter().SaveAutopay(SaveAutopayCommand);
                HideAPIIndicator();
                if (result != null)
                {
                    // Sent with the string "AutoPaySaved" as the sender and "AutoPay_Save" as the
                    // message name, so only subscribers registered for that pair receive it.
                    MessagingCenter.Send<string>("AutoPaySaved", "AutoPay_Save");
                    ApiMessage = result.Message;
                    ShowMessage = true;
                    // Turning ShowSave off and ShowMessage on switches the page from the save
                    // option to the API's result message.
                    ShowSave = false;
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
        }

        /// <summary>
        /// Unwinds to the autopay screens by first finding the newest page titled as the autopay
        /// listing or options page. If one exists, every page in the stack whose title matches
        /// neither of those titles is removed, wherever it sits. The stack is copied to a list
        /// first, so the removals do not disturb the loop. If neither page is in the stack, a new
        /// AutopayView is broadcast under "AutoPayRedirect" for a subscriber to show.
        /// </summary>
        private void NavigateToAutoPay()
        {

            var pages = _navigation.NavigationStack.ToList();
            Page objToStop = pages.FindLast(screen => screen.Title == Strings.AutopayListingPageTitle || screen.Title == Strings.AutopayOptionViewTitle);

            if (objToStop != null)
            {
                foreach (Page pages2Remove in pages)
                {
                    if (pages2Remove.Title != Strings.AutopayListingPageTitle && pages2Remove.Title != Strings.AutopayOptionViewTitle)
                        _navigation.RemovePage(pages2Remove);
                }
            }
            else
                MessagingCenter.Send((ContentPage)new AutopayView(), "AutoPayRedirect");
        }
        #endregion
    }
}
