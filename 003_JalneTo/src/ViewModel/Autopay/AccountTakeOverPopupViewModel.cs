/*
 * Backs a confirmation popup shown with the Rg.Plugins.Popup library, holding its title and
 * message text and offering OK and cancel commands. Either command broadcasts this view model
 * through MessagingCenter, using the popup's title as the message name, and then closes every open
 * popup. Subscribers can tell the two apart by reading DialogResult on the sender, which only the
 * OK path sets to true.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using JalneTo.View.Autopay;
using Xamarin.Forms;

namespace JalneTo.ViewModel.AutoPay
{
    public class AccountTakeOverPopupViewModel : BaseViewModel
    {
        #region Private Property
        private INavigation _navigation = null;
        string _messageText = string.Empty;
        string _titleText = string.Empty;
        /// <summary>
        /// Stays false unless OK is pressed, so a subscriber that receives the message after cancel
        /// sees false.
        /// </summary>
        bool _dialogResult = false;
        #endregion

        #region ICommand Property
        public ICommand Cancelcommand { get; private set; }
        public ICommand Okcommand { get; set; }
        #endregion

        #region Bindable Properties
        public string MessageText
        {
            get => _messageText;
            set => SetValue(ref _messageText, value);
        }
        public string TitleText
        {
            get => _titleText;
            set => SetValue(ref _titleText, value);
        }
        public bool DialogResult
        {
            get => _dialogResult;
            set => SetValue(ref _dialogResult, value);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// AccountTakeOverPopupviewmodel constructor
        /// </summary>
        /// <param name="navigation">INavigation</param>
        public AccountTakeOverPopupViewModel(INavigation navigation, string title, string message)
        {
            // The fields are written directly rather than through the properties, so no change
            // notification is raised while the object is being built.
            _navigation = navigation;
            _messageText = message;
            _titleText = title;
            Cancelcommand = new Command(async (obj) => await OnCancelcommand());
            Okcommand = new Command(async (obj) => await OnOkcommand());
        }
        #endregion

        #region Private Method
        /// <summary>
        /// This method wil call when user presses cancel button
        /// </summary>
        /// <returns>Task</returns>
        private async Task OnCancelcommand()
        {
            try
            {
                // The title doubles as the message name, so a subscriber must register with the
                // same title string to receive this.
                MessagingCenter.Send<AccountTakeOverPopupViewModel>(this, _titleText);
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// This method wil call when user presses ok button
        /// </summary>
        /// <returns>Task</returns>
        private async Task OnOkcommand()
        {
            // Set before sending so that subscribers reading DialogResult on the sender already
            // see true.
            DialogResult = true;
            try
            {
                MessagingCenter.Send<AccountTakeOverPopupViewModel>(this, _titleText);
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception) { }
        }
        #endregion
    }
}
