/*
 * Binds the page to an AutopayOptionViewModel and handles MessagingCenter redirects:
 * "AutoChildRedirect" messages, subscribed in the constructor, push the page they carry, and each
 * Appearing registers a one-shot "ViewAutopayScreen" handler that pushes an AutopayView.
 */
using System;
using Xamarin.Forms;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Autopay;
using JalneTo.ViewModel.AutoPay;

namespace JalneTo.View.AutoPay
{
    public partial class AutopayOptionView : ContentPage
    {
        public AutopayOptionView()
        {
            InitializeComponent();

            BindingContext = new AutopayOptionViewModel(Navigation);

            // As the AutoPays tab's root, it shows the page another tab sends through
            // HomeViewModel's "AutoPayRedirect".
            MessagingCenter.Subscribe<ContentPage>(this, "AutoChildRedirect", (page) =>
            {
                // Only a page with no Parent yet, meaning one not already placed in another
                // container, is pushed.
                if (page.Parent == null)
                    Navigation.PushAsync(page);
            });
        }

        private async void ContentPage_Appearing(object sender, System.EventArgs e)
        {
            try
            {
                //// Code to Handle Deep Linking from App Notifications: Viewing Autopay
                MessagingCenter.Subscribe<string>(this, "ViewAutopayScreen", (viewAutopay) => {
                    Navigation.PushAsync(new AutopayView());
                    // Unsubscribing inside the handler makes it fire once, and the next Appearing
                    // subscribes again.
                    MessagingCenter.Unsubscribe<string>(this, "ViewAutopayScreen");
                });
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
