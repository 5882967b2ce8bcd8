/*
 * Starts the app through a Phone and checks the first screen reached. With no session it shows the
 * login page, and after sign-in an unlocked session lands on the first home tab. When the server
 * reports a newer version, a popup appears that a background tap doesn't close.
 */
using System.Threading.Tasks;
using Android.App;
using JalneTo.View.Authentication;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel.Authentication;
using Plugin.LatestVersion;
using Xamarin.Forms;
using Xunit;

namespace JalneTo.Tests
{
    public class AppStartTests
    {
        [Fact]
        public async Task StartWithoutSessionShowsLogin()
        {
            using var phone = new Phone();
            await Phone.WaitFor<LoginView>();
        }

        [Fact]
        public async Task SignedInUserLandsOnAccounts()
        {
            using var phone = new Phone();
            var home = await phone.SignIn();
            Assert.False((await SessionRepository.UserSessionRepository.GetCurrentSession()).IsLocked());
            // The first home tab must be the selected one right after sign-in.
            Assert.Same(home.Children[0], home.CurrentPage);
        }

        [Fact]
        public async Task NewerServerVersionOpensTheUpdatePopup()
        {
            using var phone = new Phone(serverVersion: "9.0.0");
            var popup = await Phone.WaitFor<Update_PopupView>();
            // The update can't be dismissed: a tap beside it leaves it open.
            await popup.SendBackgroundClick();
            Assert.Same(popup, Phone.Shown);

            // The count is read before OK so the assertion below proves this tap opened the store,
            // whatever earlier tests did.
            var opened = CrossLatestVersion.StoreOpenCount;
            ((Update_PopupViewModel)popup.BindingContext).Okcommand.Execute(null);
            // The test expects OK to finish the activity as well as open the store, so it waits
            // for that first.
            await Phone.Until(() => ((Activity)Forms.Context).IsFinishing);
            Assert.True(CrossLatestVersion.StoreOpenCount > opened);
        }
    }
}
