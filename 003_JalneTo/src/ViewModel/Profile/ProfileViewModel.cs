/*
 * Backs two pages that edit the signed-in user's profile through one ProfileRepository: the
 * constructor takes the stored profile synchronously, and each appearance reloads it from the
 * server before the state picker is matched. Edits bind straight onto ProfileData, and both the
 * save button and every notification switch send it through SaveProfile. IsBusy is the shared
 * guard. ShowAPIIndicator and HideAPIIndicator bracket each server call, and the save and switch
 * handlers return early while it is set, so a second tap during a call does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Models.Common;
using JalneTo.Logic.Models.Profile;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Profile;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Profile
{
    /// <summary>
    /// View model of the profile page (isProfileShow true) and of the notification settings page.
    /// Both edit the signed-in user's profile and save it whole.
    /// </summary>
    public class ProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Stack used to open the e-mail and mobile number pages; it is supplied by the caller.
        /// </summary>
        private INavigation _navigation = null;

        /// <summary>
        /// True on the profile page; only then is the state picker synced after a reload.
        /// </summary>
        private bool _isProfileShow = false;

        private bool _isBusy = false;

        private ProfileModel _profileData = null;

        private StateModel _selectedState = null;

        private UcRoundedButtonViewModel _ucRoundedSaveButton = null;

        private readonly ProfileRepository _profileRepository = null;

        public ProfileViewModel(INavigation navigation, bool isProfileShow)
        {
            _navigation = navigation;
            _isProfileShow = isProfileShow;
            _profileRepository = new ProfileRepository();
            // Filled synchronously from the repository so bindings have a profile before any
            // server call; OnPageAppeared then reloads from the server.
            ProfileData = _profileRepository.GetProfileDetails();
            StateList = new ObservableCollection<StateModel>(CommonUtility.ListOfStates());

            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
            UpdateEmailGestureCommand = new Command(async (obj) => await OpenPage(() => new UpdateEmailView()));
            // The lambda reads MobileNumber at tap time, so a number changed by a reload is the
            // one passed on.
            MobileNumberGestureCommand = new Command(async (obj) => await OpenPage(() => new ReceiveTextMessage(ProfileData.MobileNumber)));

            // Each switch command passes a toggle for one flag. The toggle inverts the flag, so
            // running it twice restores the old value, and ConfigureNotification relies on that to
            // undo a failed save. The bool marks the text channel, which needs a verified number.
            ConfigureEmailEbillNotifications = new Command(async (obj) => await ConfigureNotification(false, () => ProfileData.EmailEbillNotifications = !ProfileData.EmailEbillNotifications));
            ConfigureEmailAutopayNotifications = new Command(async (obj) => await ConfigureNotification(false, () => ProfileData.EmailAutopayNotifications = !ProfileData.EmailAutopayNotifications));
            ConfigureEmailPaymentNotifications = new Command(async (obj) => await ConfigureNotification(false, () => ProfileData.EmailPaymentNotifications = !ProfileData.EmailPaymentNotifications));
            ConfigureTextEbillNotifications = new Command(async (obj) => await ConfigureNotification(true, () => ProfileData.TextEbillNotifications = !ProfileData.TextEbillNotifications));
            ConfigureTextAutopayNotifications = new Command(async (obj) => await ConfigureNotification(true, () => ProfileData.TextAutopayNotifications = !ProfileData.TextAutopayNotifications));
            ConfigureTextPaymentNotifications = new Command(async (obj) => await ConfigureNotification(true, () => ProfileData.TextPaymentNotifications = !ProfileData.TextPaymentNotifications));
        }

        #region ICommand
        public ICommand OnPageAppearedCommand { get; private set; }

        public ICommand UpdateEmailGestureCommand { get; private set; }

        public ICommand MobileNumberGestureCommand { get; private set; }

        public ICommand ConfigureEmailEbillNotifications { get; private set; }

        public ICommand ConfigureEmailAutopayNotifications { get; private set; }

        public ICommand ConfigureEmailPaymentNotifications { get; private set; }

        public ICommand ConfigureTextEbillNotifications { get; private set; }

        public ICommand ConfigureTextAutopayNotifications { get; private set; }

        public ICommand ConfigureTextPaymentNotifications { get; private set; }
        #endregion

        #region Bindable Object
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }

        public ProfileModel ProfileData
        {
            get { return _profileData; }
            set { SetValue(ref _profileData, value, nameof(ProfileData)); }
        }

        public ObservableCollection<StateModel> StateList { get; private set; }

        /// <summary>
        /// The picked state is written to the profile as its abbreviation.
        /// </summary>
        public StateModel SelectedState
        {
            get { return _selectedState; }
            set
            {
                SetValue(ref _selectedState, value, nameof(SelectedState));
                if (value != null)
                {
                    // With null, as when no listed state matches, the profile's State is left as
                    // it was.
                    ProfileData.State = value.Abbreviations;
                }
            }
        }

        public UcRoundedButtonViewModel UcRoundedSaveButton
        {
            get
            {
                if (_ucRoundedSaveButton == null)
                {
                    _ucRoundedSaveButton = new UcRoundedButtonViewModel();
                }
                // Every read rebuilds the command and copies IsBusy into IsButtonEnabled, so the
                // returned object reflects the busy flag at the moment of the read.
                _ucRoundedSaveButton.ButtonCommand = new Command(async (obj) => await SaveProfileDetails());
                _ucRoundedSaveButton.ButtonText = Strings.ButtonSaveTitle;
                _ucRoundedSaveButton.IsButtonEnabled = IsBusy;
                return _ucRoundedSaveButton;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reloads the profile every time the page shows, so changes made on the e-mail and mobile
        /// pages appear on return.
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                ShowAPIIndicator();
                string errorMessage = await _profileRepository.ReloadProfileDetails();
                HideAPIIndicator();

                // The notification page has no state picker, so matching is skipped there.
                // FirstOrDefault gives null when the stored abbreviation is not in StateList.
                if (_isProfileShow)
                {
                    SelectedState = StateList.FirstOrDefault(state => state.Abbreviations == ProfileData.State);
                }

                // The error is shown only after the busy flag is cleared and the state matched.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    await Dialog.ShowInformationDialog(errorMessage);
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task OpenPage(Func<Page> createPage)
        {
            try
            {
                // The factory builds the page inside the try, so a constructor that throws ends in
                // the error dialog rather than escaping the command.
                await _navigation.PushAsync(createPage());
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Flips one notification switch and saves it; a failed save flips it back. A text switch
        /// first needs a verified mobile number, so without one the mobile number page opens.
        /// </summary>
        private async Task ConfigureNotification(bool isTextMessage, Action toggle)
        {
            try
            {
                if (IsBusy)
                    return;

                // Nothing is toggled or saved on this path; only the mobile number page opens.
                if (isTextMessage && !ProfileData.MobileVerified)
                {
                    await _navigation.PushAsync(new ReceiveTextMessage(ProfileData.MobileNumber));
                    return;
                }

                // The flag is changed before saving because the save sends the profile as it
                // stands. Calling toggle again when the server reports an error puts the switch
                // back to the value that is stored.
                toggle();
                if (!await SaveProfile())
                {
                    toggle();
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task SaveProfileDetails()
        {
            try
            {
                if (IsBusy)
                    return;

                // Validation runs before any busy flag is set, so an invalid form never reaches
                // the server.
                string errorMessage = ValidateProfileDetails();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    await Dialog.ShowInformationDialog(errorMessage);
                    return;
                }

                // SaveProfile shows the server's error itself, so only success needs a dialog
                // here.
                if (await SaveProfile())
                {
                    await Dialog.ShowInformationDialog(Strings.MessageTextYourChangesSavedSuccessfully);
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends the whole profile; an error from the server is shown and gives false.
        /// </summary>
        private async Task<bool> SaveProfile()
        {
            ShowAPIIndicator();
            // The call takes no arguments; an empty or null error text means success.
            string errorMessage = await _profileRepository.UpdateProfileDetails();
            HideAPIIndicator();

            if (!string.IsNullOrEmpty(errorMessage))
            {
                await Dialog.ShowInformationDialog(errorMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// First and last name are required; a zip code or phone number, when given, must be valid.
        /// </summary>
        private string ValidateProfileDetails()
        {
            // Every missing required name is collected first so both are reported together. For
            // example, blank first and last names give the two labels joined by a comma and a
            // space inside the required-field format. Only the first failing check's message is
            // returned.
            List<string> lstReqError = new List<string>();
            if (string.IsNullOrWhiteSpace(ProfileData.FirstName))
            {
                lstReqError.Add(Strings.LabelTextFirstName);
            }
            if (string.IsNullOrWhiteSpace(ProfileData.LastName))
            {
                lstReqError.Add(Strings.LabelTextLastName);
            }
            if (lstReqError.Count > 0)
            {
                return string.Format(Strings.REQUIRD_FEILD_EXPERESSION, string.Join(", ", lstReqError));
            }

            // Accepts five digits, or five digits, a hyphen and four digits: 12345 and 12345-6789
            // pass, while 1234 and 123456 fail. A blank or whitespace-only zip code is not
            // checked.
            if (!string.IsNullOrWhiteSpace(ProfileData.ZipCode)
                && !(Regex.IsMatch(ProfileData.ZipCode, @"^\d{5}$") || Regex.IsMatch(ProfileData.ZipCode, @"^\d{5}-\d{4}$")))
            {
                return Strings.ErrorInvalidZipCode;
            }

            if (!string.IsNullOrWhiteSpace(ProfileData.Phone) && !CommonUtility.IsValidPhoneNumber(ProfileData.Phone))
            {
                return Strings.ErrorInvalidPhoneNumber;
            }

            // Null tells SaveProfileDetails there is nothing to show.
            return null;
        }

        private void ShowAPIIndicator()
        {
            // IsBusy is what the save and switch handlers check before starting.
            IsBusy = true;
            UcRoundedSaveButton.IsButtonEnabled = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
            UcRoundedSaveButton.IsButtonEnabled = false;
        }
        #endregion
    }
}
