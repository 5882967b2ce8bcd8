namespace JalneTo.View.Wallet
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using JalneTo.Logic.Models.Wallet;
    using JalneTo.ViewModel.Wallet;

    /// <summary>
    /// Replace payment method view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReplacePaymentMethodView : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReplacePaymentMethodView"/> class.
        /// </summary>
        /// <param name="walletId">Wallet id.</param>
        /// <param name="associateAutopays">Associated autopays.</param>
        public ReplacePaymentMethodView(long walletId, IEnumerable<AssociateAutopayModel> associateAutopays)
        {
            this.InitializeComponent();
            // Set after InitializeComponent, so the XAML bindings resolve once BindingContext is
            // assigned here. The page's Navigation is passed so the view model can navigate.
            this.ViewModel = new ReplacePaymentMethodViewModel(this.Navigation, walletId, associateAutopays);
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public ReplacePaymentMethodViewModel ViewModel
        {
            // Returns null when BindingContext holds any other type, and OnAppearing would then
            // throw.
            get => this.BindingContext as ReplacePaymentMethodViewModel;
            set => this.BindingContext = value;
        }

        /// <summary>
        /// Raises the appearing event.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Runs on every appearance, including a return from a pushed page, not only the
                // first.
                this.ViewModel.OnPageAppearedCommand.Execute(null);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
