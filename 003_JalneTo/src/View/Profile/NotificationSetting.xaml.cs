using Xamarin.Forms;
using JalneTo.ViewModel.Profile;

namespace JalneTo.View.Profile
{
     public partial class NotificationSetting : ContentPage
    {
        public NotificationSetting()
        {
            InitializeComponent();
            BindingContext = new ProfileViewModel(Navigation, false);
        }

        /// <summary>
        /// Reloads the profile each time, so a mobile number verified meanwhile enables the text
        /// switches.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ProfileViewModel).OnPageAppearedCommand.Execute(null);
        }
    }
}
