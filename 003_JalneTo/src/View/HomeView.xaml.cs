/*
 * Hosts the tabbed home screen and its HomeViewModel. Each time the page appears it checks the
 * stored session, raises a login modal if needed, then asks the view model to refresh. Tab
 * switches are passed to the view model by tab title.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using SessionRepository;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel;

namespace JalneTo.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : TabbedPage
    {
        public HomeView()
        {
            InitializeComponent();
            BindingContext = new HomeViewModel(Navigation, this);

        }

        protected override async void OnAppearing()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                base.OnAppearing();
                // A missing session and a locked one both lead to the login flow; ShowLogin is not
                // awaited, so the refresh below still runs right after it.
                var session = await UserSessionRepository.GetCurrentSession();
                if (session == null || session.IsLocked())
                {
                    ShowLogin();
                }

                await ((HomeViewModel)this.BindingContext).ForceToUpdate();

            }
            catch (Exception ex)
            {
                // Catching here keeps exceptions inside this async void handler, where no caller
                // could observe them, and reports them with their stack trace.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async void ShowLogin()
        {
            try
            {
                if (!IsLoginShown())
                {
                    ShowModalLoginNavigation();
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private bool IsLoginShown()
        {
            // Any modal page counts, so with one modal already open Count is 1, this returns true
            // and no second login is pushed.
            return Navigation.ModalStack.Count() != 0;
        }

        async void ShowModalLoginNavigation()
        {
            try
            {
                (BindingContext as HomeViewModel).ShowModelLoginCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        /// <summary>
        /// Sends the new tab's title to the view model; the null-conditional skips the call when
        /// BindingContext is not a HomeViewModel.
        /// </summary>
        async void TabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            try
            {
                (BindingContext as HomeViewModel)?.TabPageChangedCommand.Execute(CurrentPage.Title);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }

        }
    }
}
