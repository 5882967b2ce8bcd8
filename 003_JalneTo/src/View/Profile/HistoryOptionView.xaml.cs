/*
 * Loads the compiled XAML layout and binds the page to a new view model that is given this page's
 * Navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;
using JalneTo.ViewModel.Profile;

namespace JalneTo.View.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryOptionView : ContentPage
    {
        public HistoryOptionView()
        {
            InitializeComponent();
            // Each page instance gets its own view model tied to that page's navigation stack.
            this.BindingContext = new HistoryOptionViewModel(Navigation);
        }
    }
}
