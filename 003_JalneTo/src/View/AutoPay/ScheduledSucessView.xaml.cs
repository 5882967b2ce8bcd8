/*
 * Shows a Xamarin.Forms page whose layout is compiled from its XAML markup; the constructor builds
 * its controls.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.AutoPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledSucessView : ContentPage
    {
        public ScheduledSucessView()
        {
            // Must run before any code touches controls named in the XAML, since it creates them.
            InitializeComponent();
        }

        private void ContentPage_Appearing(object sender, EventArgs e)
        {
        }
    }
}
