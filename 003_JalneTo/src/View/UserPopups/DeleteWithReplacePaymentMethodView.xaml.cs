/*
 * Code-behind for a popup page from Rg.Plugins.Popup, with its layout defined in the paired XAML,
 * compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.UserPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteWithReplacePaymentMethodView : PopupPage
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the XAML, so the popup would display
        /// nothing without it.
        /// </summary>
        public DeleteWithReplacePaymentMethodView()
        { InitializeComponent(); 
        }
    }
}
