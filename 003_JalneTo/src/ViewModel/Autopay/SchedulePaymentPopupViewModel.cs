/*
 * Backs a schedule-payment notice popup: the title, late-payment text and autopay text come from
 * resources, and two flags choose which messages show. Either button sends a MessagingCenter
 * message from this view model, keyed by the title text, then closes every open popup. Subscribers
 * tell OK from cancel by reading DialogResult, which only OK sets to true.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Resources;
using IPopupNavigation = Rg.Plugins.Popup.Services.PopupNavigation;

namespace JalneTo.ViewModel.AutoPay
{
    public class SchedulePaymentPopupViewModel : BaseViewModel
    {
        private INavigation _navigation = null;
        /// <summary>
        /// The flags go straight into the backing fields. No notification is needed because nothing
        /// is bound yet during construction.
        /// </summary>
        public SchedulePaymentPopupViewModel(INavigation navigation,bool showAutopayMessage,bool showDateMesage)
        {
            _navigation = navigation;
            MessageText = Strings.SchedulePaymentPopup_Late_Message;
            AutopayMessageText = Strings.SchedulePaymentPopup_Autopay_Message;
            TitleText = Strings.SchedulePaymentPopupTitle;
            _showAutopayMessage = showAutopayMessage;
            _showDateMesage = showDateMesage;
            this.Cancelcommand = new Command(async (obj) => await OnCancelcommand());
            this.Okcommand = new Command(async (obj) => await OnOkcommand());
        }
        public ICommand Cancelcommand { get; private set; }
        public ICommand Okcommand { get; set; }

        private string _messageText = string.Empty;
        public string MessageText
        {
            get { return _messageText; }
            set
            {
                SetValue(ref _messageText, value);
            }
        }

        private string _autopayMessageText = string.Empty;
        public string AutopayMessageText
        {
            get { return _autopayMessageText; }
            set
            {
                SetValue(ref _autopayMessageText, value);
            }
        }

        private string _titleText = string.Empty;
        public string TitleText
        {
            get { return _titleText; }
            set
            {
                SetValue(ref _titleText, value);
            }
        }
        /// <summary>
        /// Starts false and is never reset, so it stays true once OK has been pressed on this
        /// instance.
        /// </summary>
        private bool _dialogResult = false;
        public bool DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetValue(ref _dialogResult, value);
            }
        }

        private bool _showAutopayMessage = false;
        public bool ShowAutopayMessage
        {
            get { return _showAutopayMessage; }
            set
            {
                SetValue(ref _showAutopayMessage, value);
            }
        }

        private bool _showDateMesage = false;
        public bool ShowDateMesage
        {
            get { return _showDateMesage; }
            set
            {
                SetValue(ref _showDateMesage, value);
            }
        }
        #region Command methods
        /// <summary>
        /// Sends with DialogResult unchanged, so a cancel before any OK reports false. Subscribers
        /// must use the same title string as the message name. PopAllAsync closes every popup on
        /// the stack, not only this one, and any error is swallowed.
        /// </summary>
        private async Task OnCancelcommand()
        {
            try
            {
                MessagingCenter.Send(this, this._titleText);
                await IPopupNavigation.PopAllAsync();
            }
            catch (Exception) { }

        }

        private async Task OnOkcommand()
        {
            // DialogResult is set before sending so subscribers read true. As with cancel, any
            // error while closing is ignored.
            DialogResult  = true;
            try
            {
                MessagingCenter.Send(this, this._titleText);
                await IPopupNavigation.PopAllAsync();
            }
            catch (Exception) { }
        }
        #endregion
    }
}
