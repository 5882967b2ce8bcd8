/*
 * Backs the autopay notifications step: it holds the SaveAutopayCommand that is passed on to
 * SummaryView, and checks its email fields when Next is pressed. If the check passes, Next pushes
 * SummaryView with that command. Cancel either trims the navigation stack back to the autopay
 * listing or option page, or sends an "AutoPayRedirect" message when neither page is on the stack.
 * Exceptions from either path are caught and shown in an error dialog with the exception's stack
 * trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Resources;
using JalneTo.View.Autopay;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Autopay
{
    public class AutopayNotificationsViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Used both to push the summary page and to remove pages from the stack on cancel.
        /// </summary>
        INavigation _navigation = null;

        SaveAutopayCommand _saveAutopayCommand = null;

        UcRoundedButtonViewModel _ucRoundedNextButton = null;

        bool _isBusy = false;

        AutopayCommandInvoker _autopayCommandInvoker = null;

        #endregion

        #region Constructor
        public AutopayNotificationsViewModel(INavigation navigation, SaveAutopayCommand saveAutopayCommand)
        {
            _navigation = navigation;
            _autopayCommandInvoker = new AutopayCommandInvoker();
            _saveAutopayCommand = saveAutopayCommand;

            // Cancel catches its own exceptions, so a failure shows a dialog instead of escaping
            // the command.
            CancelCommand = new Command(async (obj) => await Cancel());
        }

        #endregion

        #region Properties

        public ICommand CancelCommand { get; private set; }

        public SaveAutopayCommand SaveAutopayCommand
        {
            get { return _saveAutopayCommand; }
            set { SetValue(ref _saveAutopayCommand, value); }
        }

        public UcRoundedButtonViewModel UcRoundedNextButton
        {
            // Every read of this getter assigns a new command and text, and sets IsButtonEnabled
            // back to false, so any enabled state set earlier is reset whenever a binding reads
            // the property.
            get
            {
                if (_ucRoundedNextButton == null)
                {
                    _ucRoundedNextButton = new UcRoundedButtonViewModel() ;
                }
                _ucRoundedNextButton.ButtonCommand = new Command(async (obj) => await OnNextButtonClicked());
                _ucRoundedNextButton.ButtonText = Strings.ButtonNextTitleCaps;
               
                _ucRoundedNextButton.IsButtonEnabled = false;
                return _ucRoundedNextButton;
            }
            set { SetValue(ref _ucRoundedNextButton, value, nameof(UcRoundedNextButton)); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                SetValue(ref _isBusy, value);
            }
        }

        #endregion

        #region Methods

        async Task OnNextButtonClicked()
        {
            try
            {
               
                // ValidateFields shows its own dialog on failure, so a false result needs no
                // further handling here.
                if (await ValidateFields())
                {
                    await _navigation.PushAsync(new SummaryView(SaveAutopayCommand));
                }

            }
            catch (Exception ex)
            {
                // Sets IsBusy back to false so a busy indicator is not left showing after the
                // error.
                HideAPIIndicator();
                await Utility.Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        async Task<bool> ValidateFields()
        {
            List<string> lstErrors = new List<string>();
            string emailInvalidErr = string.Empty;

            // A blank primary email stops validation at once with a required-field message, and no
            // format checks run.
            if (string.IsNullOrWhiteSpace(SaveAutopayCommand.Email))
            {
                await Utility.Dialog.ShowInformationDialog(String.Format(Strings.REQUIRD_FEILD_EXPERESSION, Strings.LabelTextPrimaryEmail));
                return false;
            }

            if (!Utility.CommonUtility.IsValidEmail(SaveAutopayCommand.Email))
            {
                lstErrors.Add(Strings.LabelTextPrimaryEmail);
            }

            // The secondary email is optional and its format is checked only when it is not blank.
            if (!string.IsNullOrWhiteSpace(SaveAutopayCommand.Email2))
            {
                if (!Utility.CommonUtility.IsValidEmail(SaveAutopayCommand.Email2))
                {
                    lstErrors.Add(Strings.LabelTextSecondaryEmail);
                }
            }

            if (lstErrors.Count > 0)
            {
                // At most two labels can be collected. With one label, the message names just that
                // field. With both, the result is "primary label and secondary label", because the
                // Join covers every label except the last.
                emailInvalidErr = lstErrors.Count() > 1 ? string.Join(", ", lstErrors.Take(lstErrors.Count() - 1)) + " and " + lstErrors.Last() : lstErrors.FirstOrDefault();
                await Utility.Dialog.ShowInformationDialog(String.Format(Strings.ErrorInvalidEmails, emailInvalidErr));
                return false;
            }
            return true;
        }

        async Task Cancel()
        {
            try
            {

                NavigateToAutoPay();
              
            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void NavigateToAutoPay()
        {
            // The stack is copied into a list first, so pages can be removed while the loop walks
            // the copy.
            var pages = _navigation.NavigationStack.ToList();
            var page = pages.FindLast(screen => (screen.Title == Strings.AutopayListingPageTitle) || (screen.Title == Strings.AutopayOptionViewTitle));
            // The found page is only used to decide which branch runs. The loop then removes every
            // page whose title matches neither autopay title, including pages that sit below the
            // found page.
            if (page != null)
            {
                foreach (var removePage in pages)
                {
                    if ((removePage.Title != Strings.AutopayListingPageTitle) && (removePage.Title != Strings.AutopayOptionViewTitle))
                        _navigation.RemovePage(removePage);

                }
            }
            else
                MessagingCenter.Send<ContentPage>(new AutopayView(), "AutoPayRedirect");
        }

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
