/*
 * Code-entry page for phone verification. Each full constructor builds a
 * ValidateVerificationCodeViewModel from the page's Navigation, a SendOneTimePasswordCommand and
 * an optional CommandResult, then subscribes to the SmsRecieved event so an incoming code is
 * written into the view model's UserData. Taps and page appearance are forwarded to that view
 * model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Commands;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.ViewModel.Authentication;
using System.Net.Http;
using JalneTo.View.Authentication;
using Rg.Plugins.Popup.Services;
using static Xamarin.Essentials.Permissions;
using Xamarin.Essentials;
using JalneTo.Utility;

namespace JalneTo.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class ValidateVerificationCodeView : ContentPage
    {
        /// <summary>
        /// Only loads the XAML; creates no view model and no SMS subscription.
        /// </summary>
        public ValidateVerificationCodeView()
        {
            InitializeComponent();
        }

        public ValidateVerificationCodeView(SendOneTimePasswordCommand command, CommandResult commandResult)
        {
            InitializeComponent();
            // The binding context must be set before subscribing, because the callback casts
            // BindingContext.
            BindingContext = new ValidateVerificationCodeViewModel(Navigation, command, commandResult);

            // When a code arrives, for example "1234", UserData becomes "1234".
            Utilities.Subscribe<string>(this, JalneTo.Utility.Events.SmsRecieved, code =>
            {
                ((ValidateVerificationCodeViewModel)BindingContext).UserData = code;
            });
        }
        public ValidateVerificationCodeView(SendOneTimePasswordCommand command)
        {
            InitializeComponent();
            // Same as above, but with no earlier CommandResult.
            BindingContext = new ValidateVerificationCodeViewModel(Navigation, command, null);

            Utilities.Subscribe<string>(this, JalneTo.Utility.Events.SmsRecieved, code =>
            {
                ((ValidateVerificationCodeViewModel)BindingContext).UserData = code;
            });
        }

        private void resendLinkTap_Tapped(object sender, EventArgs e)
        {
            var command = ((ValidateVerificationCodeViewModel)BindingContext).SendOneTimePasswordsCommand;
            // The command runs only while CanExecute reports it as enabled.
            if (command.CanExecute(null)) command.Execute(null);
        }
        /// <summary>
        /// Runs on every appearance, not just the first.
        /// </summary>
        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            ((ValidateVerificationCodeViewModel)BindingContext).ScreenAppreared();
        }
    }
}
