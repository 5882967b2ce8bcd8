/*
 * Builds the app's resources, merges in the shared style, then opens HomeView as the main page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.JalneToStyles;
using JalneTo.View;

namespace JalneTo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            Resources.MergedDictionaries.Add(JalneToAppStyle.ApplicationStyle);
            MainPage = new HomeView();
        }
    }
}
