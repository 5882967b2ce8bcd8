/*
 * Binds the page to a VerifyMobileViewModel built from its Navigation and the given mobile number;
 * the second constructor also passes a CommandResult and the page itself, and listens for received
 * SMS codes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JalneTo.MarkupExtensions;
using JalneTo.Utility;
using JalneTo.ViewModel.Profile;
using JalneTo.Logic.Commands;

namespace JalneTo.View.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyMobileView : ContentPage
	{
        public VerifyMobileView(string mobileNumber)
		{
			InitializeComponent ();
            NavigationPage.SetBackButtonTitle(this, "");
            BindingContext = new VerifyMobileViewModel(Navigation, mobileNumber);
        }
        public VerifyMobileView(string mobileNumber, CommandResult result)
        {
            BindingContext = new VerifyMobileViewModel(Navigation, mobileNumber, result,this);
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			// Each code sent with the SmsRecieved event is written to the view model's OTP, which
			// assumes BindingContext is still a VerifyMobileViewModel.
			Utilities.Subscribe<string>(this, Events.SmsRecieved, new Action<string>(code =>
			{
					((VerifyMobileViewModel)BindingContext).OTP = code;
			}));
        }

	}
}
