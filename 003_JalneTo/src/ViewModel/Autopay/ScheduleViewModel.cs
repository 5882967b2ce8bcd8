/*
 * Backs the scheduling step of the autopay setup and edit flow. Here the user picks either a
 * number of days before the due date or a day of the month, then a frequency and an optional end
 * date. Every choice is written into the SaveAutopayCommand passed to the constructor, and that
 * same object is handed on to the amount page. The constructor builds the pick lists, marks the
 * due-date choice as unset where needed and restores the saved frequency when editing. The Next
 * button checks that exactly one date option is set, fixes RunPeriod and the end date, and pushes
 * the amount page; cancel goes back to the autopay list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
    public class ScheduleViewModel : BaseViewModel
    {
        #region Members

        private readonly INavigation _navigation = null;
        /// <summary>
        /// True shows the days-before-due-date option; false shows the day-of-month calendar side.
        /// </summary>
        private bool _isDueDateShow = true;
        private UcRoundedButtonViewModel _ucRoundedNextButton = null;
        private SaveAutopayCommand _saveAutopayCommand = null;
        private bool _isBusy = false;
        private List<string> _beforeDaysList = null;
        private ObservableCollection<PaymenFrequency> _paymentFrequencyList = null;
        private PaymenFrequency _selectedPaymenFrequency = null;
        private bool _isCalendarVisible = false;
        private bool _isEndCalenderVisible = false;
        private bool _isEndDateSet = false;
        /// <summary>
        /// Replaced in the constructor with a date one day ahead.
        /// </summary>
        private DateTime _minDate = DateTime.Today;
        /// <summary>
        /// Filled by GetDaysList with the strings "1" through "28".
        /// </summary>
        private List<string> _DaysList = new List<string>();

        #endregion

        #region Commands
        public ICommand ShowDueDateCommand { get; private set; }
        public ICommand ShowCalendarCommand { get; private set; }
        public ICommand CancelAutopayCommand { get; private set; }


        #endregion

        #region Methods

        public ScheduleViewModel(INavigation navigation, SaveAutopayCommand saveAutopayCommand)
        {
            _navigation = navigation;
            // Runs before SaveAutopayCommand is assigned; it only fills the day list.
            GetDaysList();
            SaveAutopayCommand = saveAutopayCommand;
            // -1 marks "no days-before-due-date option chosen": a new autopay, or one that runs on
            // a day of the month.
            if (!(SaveAutopayCommand.AutopayId > 0) || SaveAutopayCommand.DayOfMonth > 0)
                SaveAutopayCommand.DaysBeforeDueDate = -1;
            // The earliest selectable date is one day ahead at the current time of day; for
            // example, built at 14:00 on the 10th it gives the 11th at 14:00.
            MinDate = DateTime.Now.AddDays(1);
            BeforeDaysList = GetBeforeDays();
            PaymentFrequencyList = new ObservableCollection<PaymenFrequency>(GetPaymentFrequencyLists());
            // No frequency is selected yet at this point, so the first entry, id 1, is chosen; the
            // branch below then sets the selection again.
            if (SelectedPaymenFrequency == null)
                SelectedPaymenFrequency = PaymentFrequencyList[0];

            if (SaveAutopayCommand.AutopayId > 0)
            {
                if (SaveAutopayCommand.DayOfMonth > 0)
                {
                    // Editing an autopay that runs on a day of the month opens with the calendar
                    // side shown.
                    IsDueDateShow = false;
                }
                // Looks up the saved RunPeriod among ids 1, 2, 3, 6 and 12. Any other value, such
                // as 0, leaves no selection, and Validate later replaces it with the first entry
                // when a day of the month is set.
                SelectedPaymenFrequency = PaymentFrequencyList.SingleOrDefault(obj => obj.Id == SaveAutopayCommand.RunPeriod);
            }
            else
            {
                SelectedPaymenFrequency = PaymentFrequencyList[0];
            }

            // The end-date switch starts on only when the command already has an end date.
            IsEndDateSet = saveAutopayCommand.EndAutoPayDate != null ? true : false;


            ShowDueDateCommand = new Command(ShowDueDate);
            ShowCalendarCommand = new Command(ShowCalendar);
            CancelAutopayCommand = new Command(async (obj) => await CancelAutopay());
            // For an entity due upon receipt, the calendar side is shown from the start.
            if (SaveAutopayCommand.IsEntityDueUponReceipt)
            {
                ShowCalendar();
            }
        }

        private async Task CancelAutopay()
        {
            try
            {
                NavigateToAutoPay();
            }
            catch (Exception ex)
            {
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        private void NavigateToAutoPay()
        {
            // Copied into a list so pages can be removed from the navigation stack while the loop
            // runs.
            var list = _navigation.NavigationStack.ToList();

            // The last page in the stack titled as the autopay listing or option page is the one
            // to return to.
            Page page = list.FindLast((screen) => screen.Title == Strings.AutopayListingPageTitle ||
            screen.Title == Strings.AutopayOptionViewTitle);
            if (page != null)
            {
                // Every page whose title is neither of those two is removed, which leaves the
                // matching pages on top.
                foreach (var screen in list)
                {
                    if (screen.Title != Strings.AutopayListingPageTitle &&
                    screen.Title != Strings.AutopayOptionViewTitle)
                        _navigation.RemovePage(screen);
                }
            }
            else
                MessagingCenter.Send<ContentPage>(new AutopayView(), "AutoPayRedirect");
        }

        private async Task OnNextButtonClicked()
        {
            try
            {
                if (!await Validate())
                {
                    return;
                }
                // A day-of-month schedule stores the chosen frequency id; for example, day 15 with
                // id 3 selected gives RunPeriod 3. A due-date schedule, with DayOfMonth 0, stores
                // 0.
                SaveAutopayCommand.RunPeriod = SaveAutopayCommand.DayOfMonth == 0 ? 0 : SelectedPaymenFrequency.Id;
                // When the end-date switch is off, any end date chosen earlier is dropped.
                SaveAutopayCommand.EndAutoPayDate = IsEndDateSet ? SaveAutopayCommand.EndAutoPayDate : null;
                await _navigation.PushAsync(new AmountView(SaveAutopayCommand));
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        /// <summary>
        /// Check days and radio button
        /// </summary>
        private async Task<bool> Validate()
        {
            // Neither option is set: DaysBeforeDueDate is still -1 and DayOfMonth is 0.
            if (SaveAutopayCommand.DaysBeforeDueDate == -1 && SaveAutopayCommand.DayOfMonth==0)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorValidationPleaseSelectDueDateOrCalendarDate);
                return false;
            }
            else if (SaveAutopayCommand.DaysBeforeDueDate >= 0 && SaveAutopayCommand.DayOfMonth > 0)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorValidationOnlyOneDateOptionCanBeSelected);
                return false;
            }
            else if (SaveAutopayCommand.DayOfMonth != 0 && SelectedPaymenFrequency == null)
            {
                // Covers an edit whose saved RunPeriod matched no entry: the selection falls back
                // to the first entry and validation still passes.
                SelectedPaymenFrequency = PaymentFrequencyList[0];
            }

            return true;
        }

        private void ShowDueDate()
        {
            // Choosing the due-date option also closes the calendar.
            IsCalendarVisible = false;
            IsDueDateShow = true;
        }
        private void ShowCalendar()
        {
            IsDueDateShow = false;
        }
        private List<string> GetBeforeDays()
        {
            // Six entries, shown in this order: the same day, then one to five days before.
            List<string> obj = new List<string> { Strings.BeforeDaysListSameDay,Strings.BeforeDaysList1Day,
                                                  Strings.BeforeDaysList2Day,Strings.BeforeDaysList3Day,
                                                  Strings.BeforeDaysList4Day,Strings.BeforeDaysList5Day };


            return obj;
        }
        private List<PaymenFrequency> GetPaymentFrequencyLists()
        {
            // The ids are 1, 2, 3, 6 and 12 rather than list positions. They are matched against
            // RunPeriod when editing and written back to it on Next.
            List<PaymenFrequency> obj = new List<PaymenFrequency> { new PaymenFrequency{ Id = 1, Title = Strings.PaymenFrequencyMonthly},
                                                                    new PaymenFrequency{ Id = 2, Title = Strings.PaymenFrequencyBiMonthly},
                                                                    new PaymenFrequency{ Id = 3, Title = Strings.PaymenFrequencyQuarterly},
                                                                    new PaymenFrequency{ Id = 6, Title = Strings.PaymenFrequencySemiAnnually},
                                                                    new PaymenFrequency{ Id = 12, Title = Strings.PaymenFrequencyAnnually},
                                                };

            return obj;
        }
        /// <summary>
        /// Shows API Call Indicator
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }
        /// <summary>
        /// Hides API Call Indicator
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
        private void GetDaysList()
        {
            // The day list stops at 28, so days 29 to 31 cannot be chosen.
            for (int index = 1; index < 29; index++)
            {
                _DaysList.Add(index.ToString());
            }
        }
        public DateTime MinDate
        {
            get { return _minDate; }
            set { SetValue(ref _minDate, value); }
        }
        public List<string> DaysList
        {
            get { return _DaysList; }
            set { SetValue(ref _DaysList, value); }
        }
        #region Properties
        public bool IsEndDateSet
        {
            get { return _isEndDateSet; }
            set { SetValue(ref _isEndDateSet, value); }
        }
        public bool IsEndCalenderVisible
        {
            get { return _isEndCalenderVisible; }
            set { SetValue(ref _isEndCalenderVisible, value); }
        }
        public bool IsDueDateShow
        {
            get { return _isDueDateShow; }
            set { SetValue(ref _isDueDateShow, value); }
        }
        public bool IsCalendarVisible
        {
            get { return _isCalendarVisible; }
            set { SetValue(ref _isCalendarVisible, value); }
        }
        public UcRoundedButtonViewModel UcRoundedNextButton
        {
            get
            {
                if (_ucRoundedNextButton == null)
                {
                    _ucRoundedNextButton = new UcRoundedButtonViewModel();
                }
                // Each read rebuilds the command and sets IsButtonEnabled back to false.
                _ucRoundedNextButton.ButtonCommand = new Command(async (obj) => await OnNextButtonClicked());
                _ucRoundedNextButton.ButtonText = Strings.ButtonNextTitleCaps;
                _ucRoundedNextButton.IsNextButtonVisible = true;
                _ucRoundedNextButton.IsButtonEnabled = false;
                return _ucRoundedNextButton;
            }
            set
            {
                SetValue(ref _ucRoundedNextButton, value);
            }
        }

        public SaveAutopayCommand SaveAutopayCommand
        {
            get { return _saveAutopayCommand; }
            set { SetValue(ref _saveAutopayCommand, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public List<string> BeforeDaysList
        {
            get { return _beforeDaysList; }
            set { SetValue(ref _beforeDaysList, value); }
        }
        public ObservableCollection<PaymenFrequency> PaymentFrequencyList
        {
            get { return _paymentFrequencyList; }
            set { SetValue(ref _paymentFrequencyList, value); }
        }
        public PaymenFrequency SelectedPaymenFrequency
        {
            get { return _selectedPaymenFrequency; }
            set { SetValue(ref _selectedPaymenFrequency, value); }
        }
        #endregion

    }

    /// <summary>
    /// A plain list item pairing a RunPeriod id with its display title.
    /// </summary>
    public class PaymenFrequency
    {
        public int Id { get; set; }
        public string Title { get; set; }
    }
}
