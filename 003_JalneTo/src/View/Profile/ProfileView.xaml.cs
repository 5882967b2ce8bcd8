/*
 * Code-behind for the profile page: it builds the view, gives a ProfileViewModel the page's
 * navigation and the isProfileShow flag, and forwards page events to it. Appearing runs the
 * page-appeared command, back presses are swallowed while the view model is busy, and tapping the
 * state selector focuses the state list after a pause. Errors in these handlers are shown in an
 * error dialog with the stack trace.
 */
using Xamarin.Forms;
using JalneTo.CustomControls;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Profile;

namespace JalneTo.View.Profile {

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ProfileView : global::Xamarin.Forms.ContentPage {
        
        public ProfileView(bool isProfileShow) {
            InitializeComponent();
            // An empty title sets the back-button text shown on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
            BindingContext = new ProfileViewModel(Navigation, isProfileShow);
        }


        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (BindingContext as ProfileViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (System.Exception ex)
            {
                // A BindingContext that is not a ProfileViewModel makes the cast yield null, so
                // the command call throws and is reported here too.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }

        }


        private async void stateListGesture_Tapped(System.Object sender, System.EventArgs e)
        {
            // Focus is requested only after a 600 ms pause following the tap.
            await System.Threading.Tasks.Task.Delay(600);
            stateList.Focus();
        }

        protected override bool OnBackButtonPressed() {
            try
            {
                if (BindingContext is ProfileViewModel && (BindingContext as ProfileViewModel).IsBusy)
                {
                    // Returning true consumes the press, so no back navigation happens while the
                    // view model is busy.
                    return true;
                }
            }
            catch (System.Exception ex)
            {
               Dialog.ShowErrorDialog(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            return base.OnBackButtonPressed();
        }
    }
}
