/*
 * Backs a popup that shows a title and a message and offers two commands, each of which closes
 * every open popup through the popup navigation service. Only the OK path first sets DialogResult
 * to true, so code reading it afterwards can tell OK from cancel. The constructor writes title and
 * message straight to the fields, so no change notification fires for them.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalneTo.ViewModel
{
    public class CustomPopupViewModel : BaseViewModel
    {
        INavigation _navigation = null;

        string _messageText = string.Empty;
        string _titleText = string.Empty;

        /// <summary>
        /// Stays false unless OK is pressed, and nothing here resets it, so a reused instance keeps
        /// true.
        /// </summary>
        bool _dialogResult = false;

        public ICommand Cancelcommand { get; private set; }

        public ICommand Okcommand { get; set; }

        public string MessageText
        {
            get { return _messageText; }
            set
            {
                SetValue(ref _messageText, value);
            }
        }

        public string TitleText
        {
            get { return _titleText; }
            set
            {
                SetValue(ref _titleText, value);
            }
        }

        public bool DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetValue(ref _dialogResult, value);
            }
        }

        public CustomPopupViewModel(INavigation navigation, string title, string message)
        {
            _navigation = navigation;
            _messageText = message;
            _titleText = title;
            Cancelcommand = new Command(async (obj) => await OnCancelcommand());
            Okcommand = new Command(async (obj) => await OnOkcommand());
        }

        async System.Threading.Tasks.Task OnCancelcommand()
        {
            try
            {
                // Any failure while closing the popups is swallowed, so this command never raises
                // an error to its caller.
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception)
            {
            }
        }

        async System.Threading.Tasks.Task OnOkcommand()
        {
            DialogResult = true;
            try
            {
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception)
            {
            }
        }
    }
}
