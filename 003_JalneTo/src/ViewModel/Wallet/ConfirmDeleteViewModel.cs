/*
 * Backs a confirmation screen shown before a wallet payment method is deleted while autopays,
 * pay-by-text entries or scheduled payments are still linked to it. A constructor stores the
 * wallet id, the navigation object and the linked lists, and the longer one derives the Is* flags
 * from whether each list has items. Three lazily created button models route taps to Proceed,
 * Cancel and DeleteWithoutReplacing. Proceed pushes a replacement screen for the same wallet,
 * Cancel returns to the navigation root, and DeleteWithoutReplacing asks for confirmation, calls
 * the delete API while IsBusy is raised, and returns to the root on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Application = Xamarin.Forms.Application;
using JalneTo.Utility;
using JalneTo;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms;
using Dialog = JalneTo.Utility.Dialog;
using HttpServiceStack;
using System.Runtime.CompilerServices;
using JalneTo.Api;
using JalneTo.ViewModel.UserControls;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.View.Wallet;
using Localization = JalneTo.Resources;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Logic.Commands.Wallet;
using JalneTo.View;

namespace JalneTo.ViewModel.Wallet
{
    /// <summary>
    /// Each button handler catches its own exceptions and shows a generic error dialog with the
    /// exception's stack trace, so no exception from a handler reaches the Command.
    /// </summary>
    public class ConfirmDeleteViewModel : BaseViewModel
    {
        #region Fields
        private INavigation _navigation = null;
        /// <summary>
        /// Identifies the payment method for every action: it is passed to ReplacePaymentMethodView
        /// and set as WalletId on the delete command.
        /// </summary>
        private long _walletId = 0;


        /// <summary>
        /// Backs IsBusy, which is true only between ShowAPIIndicator and HideAPIIndicator around
        /// the delete request.
        /// </summary>
        private bool _isBusy = false;
        private bool _isAutopays = false;
        private bool _isPayByTexts = false;
        private bool _isScheduledPayments = false;
        private IEnumerable<AssociateAutopayModel> _associateAutopays = null;
        private IEnumerable<AssociatePayByTextModel> _associatePayByTexts = null;
        private IEnumerable<AssociateScheduledPaymentModel> _associateScheduledPayments = null;

        private UcRoundedButtonViewModel _ucRoundedProceed = null;
        private UcRoundedButtonViewModel _ucCancel = null;

        private UcRoundedButtonViewModel _ucRoundedDeleteWithoutReplacing = null;

        private readonly AutopayCommandInvoker _autopayCommandInvoker = null;
        private readonly WalletCommandInvoker _walletCommandInvoker = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Sets only the autopay list; IsAutopays, IsPayByTexts and IsScheduledPayments keep their
        /// false defaults, and the pay-by-text and scheduled lists stay null.
        /// </summary>
        public ConfirmDeleteViewModel(INavigation navigation, IEnumerable<AssociateAutopayModel> associateAutopays, long walletId)
        {
            _walletId = walletId;
            _navigation = navigation;
            AssociateAutopays = associateAutopays;
            _autopayCommandInvoker = new AutopayCommandInvoker();
            _walletCommandInvoker = new WalletCommandInvoker();
        }

        /// <summary>
        /// associateAutopays and associateScheduledPayments must not be null, because Any() is
        /// called on them directly; associatePayByTexts may be null and then leaves IsPayByTexts
        /// false.
        /// </summary>
        public ConfirmDeleteViewModel(INavigation navigation, IEnumerable<AssociateAutopayModel> associateAutopays, IEnumerable<AssociatePayByTextModel> associatePayByTexts, IEnumerable<AssociateScheduledPaymentModel> associateScheduledPayments, long walletId)
        {
            _walletId = walletId;
            _navigation = navigation;
            AssociateAutopays = associateAutopays;
            // An empty autopay list gives false; a list with one entry gives true.
            IsAutopays = associateAutopays.Any();
            _autopayCommandInvoker = new AutopayCommandInvoker();
            _walletCommandInvoker = new WalletCommandInvoker();

            // The pay-by-text and scheduled lists are written straight to their fields rather than
            // through their properties, so SetValue is not called for them here.
            _associatePayByTexts = associatePayByTexts;
            IsPayByTexts = associatePayByTexts != null && associatePayByTexts.Any();

            _associateScheduledPayments = associateScheduledPayments;
            IsScheduledPayments = associateScheduledPayments.Any();
        }
        #endregion

        #region POperties
        public IEnumerable<AssociateAutopayModel> AssociateAutopays
        {
            get => _associateAutopays;
            set
            {
                SetValue(ref _associateAutopays, value);
            }
        }

        public IEnumerable<AssociatePayByTextModel> AssociatePayByTexts
        {
            get => _associatePayByTexts;
            set
            {
                SetValue(ref _associatePayByTexts, value);
            }
        }

        public IEnumerable<AssociateScheduledPaymentModel> AssociateScheduledPayments
        {
            get => _associateScheduledPayments;
            set
            {
                SetValue(ref _associateScheduledPayments, value);
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                SetValue(ref _isBusy, value);
            }
        }

        public bool IsAutopays
        {
            get => _isAutopays;
            set
            {
                SetValue(ref _isAutopays, value);
            }
        }

        public bool IsPayByTexts
        {
            get => _isPayByTexts;
            set
            {
                SetValue(ref _isPayByTexts, value);
            }
        }

        public bool IsScheduledPayments
        {
            get => _isScheduledPayments;
            set
            {
                SetValue(ref _isScheduledPayments, value);
            }
        }

        /// <summary>
        /// Creates the button model once, then on every read replaces its Command and resets its
        /// text and IsButtonEnabled, so changes made to the instance between reads are overwritten.
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedProceed
        {
            get
            {
                if (_ucRoundedProceed == null)
                {
                    _ucRoundedProceed = new UcRoundedButtonViewModel();
                }

                // The async lambda awaits Proceed, which handles its own exceptions.
                _ucRoundedProceed.ButtonCommand = new Command(async (obj) => await Proceed());
                _ucRoundedProceed.ButtonText = Localization.Strings.ButtonSelectDifferentPayMethod;
                // Each read sets IsButtonEnabled back to false, which keeps the button enabled.
                _ucRoundedProceed.IsButtonEnabled = false;
                return _ucRoundedProceed;
            }
            set { SetValue(ref _ucRoundedProceed, value); }
        }

        /// <summary>
        /// Same lazy pattern as UcRoundedProceed, wired to Cancel.
        /// </summary>
        public UcRoundedButtonViewModel UcCancel
        {
            get
            {
                if (_ucCancel == null)
                {
                    _ucCancel = new UcRoundedButtonViewModel();
                }

                _ucCancel.ButtonCommand = new Command(async (obj) => await Cancel());
                _ucCancel.ButtonText = Localization.Strings.ButtonCancelTitle;
                _ucCancel.IsButtonEnabled = false;
                return _ucCancel;
            }
            set { SetValue(ref _ucCancel, value); }
        }

        /// <summary>
        /// Same lazy pattern, wired to DeleteWithoutReplacing.
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedDeleteWithoutReplacing
        {
            get
            {
                if (_ucRoundedDeleteWithoutReplacing == null)
                {
                    _ucRoundedDeleteWithoutReplacing = new UcRoundedButtonViewModel();
                }

                _ucRoundedDeleteWithoutReplacing.ButtonCommand = new Command(async (obj) => await DeleteWithoutReplacing());
                _ucRoundedDeleteWithoutReplacing.ButtonText = Localization.Strings.ButtonTextDeleteWithoutReplacingCap;
                _ucRoundedDeleteWithoutReplacing.IsButtonEnabled = false;
                return _ucRoundedDeleteWithoutReplacing;
            }
            set { SetValue(ref _ucRoundedDeleteWithoutReplacing, value); }
        }
        #endregion

        #region Methods
        private async Task Cancel()
        {
            try
            {
                // Leaves the screen by popping every page above the root; nothing is deleted.
                await _navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Localization.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task Proceed()
        {
            try
            {
                // Only the autopay list is handed to the replacement screen; the pay-by-text and
                // scheduled lists are not passed on.
                await _navigation.PushAsync(new ReplacePaymentMethodView(_walletId, AssociateAutopays));
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Localization.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task DeleteWithoutReplacing()
        {
            try
            {
                // With Yes and No buttons, DisplayAlert returns true only for Yes; No exits
                // without any request.
                var result = await Application.Current.MainPage.DisplayAlert("", Localization.Strings.MessageForDedelePayMethodWithoutReplacing, Localization.Strings.DialogButtonTextYes, Localization.Strings.DialogButtonTextNo);
                if (result)
                {
                    // IsBusy is set before the request is built and cleared right after the await,
                    // before the result is checked.
                    ShowAPIIndicator();
                    DeletePaymentMethodCommand deletePaymentMethodCommand = new DeletePaymentMethodCommand();
                    deletePaymentMethodCommand.WalletId = _walletId;
                    var resultForDelete = await new MobileApiRequestExecuter().DeletePaymentMethod(deletePaymentMethodCommand);
                    HideAPIIndicator();
                    // A false result shows nothing and leaves the user on this page, with the
                    // indicator already hidden.
                    if (resultForDelete)
                    {
                        await Dialog.ShowInformationDialog(Localization.Strings.DialogTextDeletePaymentMethodSuccessfully);
                        await _navigation.PopToRootAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Needed because an exception from the API call skips the HideAPIIndicator in the
                // try block; if the alert itself threw, this just sets a flag that is already
                // false.
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Localization.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Both indicator methods only toggle IsBusy; what the user sees depends on what binds to
        /// it.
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
