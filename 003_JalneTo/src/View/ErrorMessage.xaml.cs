/*
 * Shows an error page whose bindings come from an ErrorMessageViewModel built from the given list
 * of system information entries.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.ViewModel;

using JalneTo.Utility;

namespace JalneTo.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorMessage : ContentPage
    {
        public ErrorMessage(List<SystemInformation> sysInfo)
        {
            InitializeComponent();
            BindingContext = new ErrorMessageViewModel(sysInfo);
        }
    }
}
