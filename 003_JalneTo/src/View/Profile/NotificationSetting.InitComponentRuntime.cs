/*
 * Builds the NotificationSetting page from its XAML at run time, then binds each named element to
 * a field: the page itself and six tap recognizers for email and text-message settings on
 * statements, auto-pay and payments.
 */
using System.CodeDom.Compiler;
namespace JalneTo.View.Profile {
    public partial class NotificationSetting : global::Xamarin.Forms.ContentPage {
        
        private void __InitComponentRuntime() {
            // Loading must run first, because the named elements enter the page's name scope only
            // while the XAML is parsed, so the FindByName calls below depend on it.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::JalneTo.View.Profile.NotificationSetting));
            notificationSetting = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "notificationSetting");
            configureStatementNotificationEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.TapGestureRecognizer>(this, "configureStatementNotificationEmail");
            configureStatementNotificationTextMessage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.TapGestureRecognizer>(this, "configureStatementNotificationTextMessage");
            configureAutoPayNotificationsEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.TapGestureRecognizer>(this, "configureAutoPayNotificationsEmail");
            configureAutoPayNotificationTextMessage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.TapGestureRecognizer>(this, "configureAutoPayNotificationTextMessage");
            configurePaymentNotificationEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.TapGestureRecognizer>(this, "configurePaymentNotificationEmail");
            configurePaymentNotificationTextMessage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.TapGestureRecognizer>(this, "configurePaymentNotificationTextMessage");
        }
    }
}
