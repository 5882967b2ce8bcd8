/*
 * Page that loads its XAML layout, then binds it to a settings view model.
 */
using JalneTo.ViewModel.Profile;
using Xamarin.Forms;

namespace JalneTo.View.Profile
{
    public partial class SettingView : ContentPage
    {
        public SettingView()
        {
            InitializeComponent();
            // Passing Navigation gives the view model access to this page's navigation stack.
            BindingContext = new SettingViewModel(Navigation);
        }
    }
}
