// Stands in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that shows
// a Xamarin.Forms application.
using Android.App;
using XApplication = Xamarin.Forms.Application;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        XApplication _application;
        PagePresenter _presenter;

        /// <summary>
        /// Makes the application current and shows its MainPage.
        /// </summary>
        protected void LoadApplication(XApplication application)
        {
            XApplication.Current = application;
            _application = application;
            _presenter = new PagePresenter(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _application?.SendStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            _presenter?.SetCovered(false);
        }

        protected override void OnPause()
        {
            base.OnPause();
            _presenter?.SetCovered(true);
        }
    }
}
