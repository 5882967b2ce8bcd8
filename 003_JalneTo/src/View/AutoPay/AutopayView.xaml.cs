/*
 * Code-behind for a Xamarin.Forms autopay page that binds an AutopayViewModel and reruns the
 * page's appearing logic, both when the page appears and when a "ViewAutopay" message arrives, so
 * the view model refreshes; exceptions are shown in an error dialog.
 */
using System;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Autopay;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Autopay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutopayView : ContentPage
    {
        public AutopayView()
        {
            InitializeComponent();
            // autopayList exists only after InitializeComponent, so the effect is added
            // afterwards.
            autopayList.Effects.Add(Effect.Resolve("JalneToEffects.ListViewHighlightEffect"));

            BindingContext = new AutopayViewModel(Navigation);

            // Any string-sender "ViewAutopay" message reruns OnAppearing, refreshing the list
            // without navigating.
            MessagingCenter.Subscribe<string>(this, "ViewAutopay", (sender) =>
            {
                OnAppearing();
            });
        }

        async void autopayList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Clearing the selection drops the highlight so the same row can be tapped again.
                if (e.Item == null)
                    return;

                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                // The page-appeared command runs with a null parameter.
                base.OnAppearing();

                (BindingContext as AutopayViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Does the same as the "ViewAutopay" message handler.
        /// </summary>
        private void ReloadPage(string sender)
        {
            OnAppearing();
        }
    }
}
