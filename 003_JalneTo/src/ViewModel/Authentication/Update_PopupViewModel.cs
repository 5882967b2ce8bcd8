using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// Backs the forced-update popup. Update sends a message under the popup title (HomeViewModel
    /// listens for it to open the store and close the app); the link opens the store page only.
    /// </summary>
    public class Update_PopupViewModel : BaseViewModel
    {
        string _messageText = string.Empty;
        string _titleText = string.Empty;
        bool _dialogResult = false;

        public ICommand Okcommand { get; set; }
        public ICommand Linkcommand { get; private set; }

        public string MessageText
        {
            get { return _messageText; }
            set { SetValue(ref _messageText, value); }
        }

        public string TitleText
        {
            get { return _titleText; }
            set { SetValue(ref _titleText, value); }
        }

        public bool DialogResult
        {
            get { return _dialogResult; }
            set { SetValue(ref _dialogResult, value); }
        }

        public Update_PopupViewModel(INavigation navigation, string title, string message)
        {
            _messageText = message;
            _titleText = title;
            Okcommand = new Command(async (obj) => await OnOkcommand());
            Linkcommand = new Command((obj) => Plugin.LatestVersion.CrossLatestVersion.Current.OpenAppInStore());
        }

        /// <summary>
        /// DialogResult is set before the message so the subscriber already reads true.
        /// </summary>
        async Task OnOkcommand()
        {
            DialogResult = true;
            try
            {
                MessagingCenter.Send(this, _titleText);
                await PopupNavigation.PopAllAsync();
            }
            catch (System.Exception) { }
        }
    }
}
