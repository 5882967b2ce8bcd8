using Xamarin.Forms;

namespace JalneTo.View.Profile
{
     public partial class NotificationSetting : ContentPage
    {
    }
}
