using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SessionRepository;
using Xamarin.Forms;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Profile;

namespace JalneTo.ViewModel.Profile
{
    /// <summary>
    /// View model for the settings tab: opens the profile, password and notification pages and
    /// logs the user out.
    /// </summary>
    public class SettingViewModel : BaseViewModel
    {
        private INavigation _navigation = null;

        private bool _isBusy = false;

        public SettingViewModel(INavigation navigation)
        {
            _navigation = navigation;
            ProfileDetailsGestureCommand = new Command(async (obj) => await Open(() => _navigation.PushAsync(new ProfileView(true))));
            PasswordGestureCommand = new Command(async (obj) => await Open(() => _navigation.PushModalAsync(new NavigationPage(new ChangePasswordView()))));
            NotificationSettingGestureCommand = new Command(async (obj) => await Open(() => _navigation.PushAsync(new NotificationSetting())));
            LogoutCommand = new Command(Logout);
        }

        #region ICommand
        public ICommand ProfileDetailsGestureCommand { get; private set; }

        public ICommand PasswordGestureCommand { get; private set; }

        public ICommand NotificationSettingGestureCommand { get; private set; }

        public ICommand LogoutCommand { get; private set; }
        #endregion

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }

        #region Private Methods

        /// <summary>
        /// Runs one navigation at a time, so a double tap does not open the page twice.
        /// </summary>
        private async Task Open(Func<Task> navigate)
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                await navigate();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// HomeViewModel answers "Logout" by unwinding the tabs and showing the login page while the
        /// session is still readable; the stored session is cleared after that.
        /// </summary>
        private void Logout()
        {
            MessagingCenter.Send<string>(nameof(SettingViewModel), "Logout");
            UserSessionRepository.ClearSession();
        }
        #endregion
    }
}
