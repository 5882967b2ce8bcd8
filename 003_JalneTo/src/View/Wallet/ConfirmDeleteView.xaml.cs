/*
 * Shows a page for confirming a wallet's deletion by handing the wallet id and its associated
 * autopays (and optionally pay-by-text and scheduled payments) to a ConfirmDeleteViewModel, which
 * becomes the page's binding context.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Wallet;
using JalneTo.ViewModel.Wallet;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmDeleteView : ContentPage
    {
        public ConfirmDeleteView(IEnumerable<AssociateAutopayModel> associateAutopays, long walletId)
        {
            InitializeComponent();
            // The page's Navigation is passed in so the view model can drive navigation itself.
            ViewModel = new ConfirmDeleteViewModel(Navigation, associateAutopays, walletId);
        }

        public ConfirmDeleteView(
            IEnumerable<AssociateAutopayModel> associateAutopays,
            IEnumerable<AssociatePayByTextModel> associatePayByTexts,
            IEnumerable<AssociateScheduledPaymentModel> associateScheduledPayments,
            long walletId
        )
        {
            // Here the binding context is set before the XAML loads.
            ViewModel = new ConfirmDeleteViewModel(
                Navigation, 
                associateAutopays, 
                associatePayByTexts, 
                associateScheduledPayments, 
                walletId
            );
            InitializeComponent();
        }

        public ConfirmDeleteViewModel ViewModel
        {
            // The "as" cast yields null when the binding context is not a ConfirmDeleteViewModel.
            get => BindingContext as ConfirmDeleteViewModel;
            set => BindingContext = value;
        }
    }
}
