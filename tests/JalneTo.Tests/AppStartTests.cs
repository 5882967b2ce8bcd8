using System.Threading.Tasks;
using JalneTo.View.Authentication;
using JalneTo.View.UserPopups;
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
            Assert.Same(home.Children[0], home.CurrentPage);
        }

        [Fact]
        public async Task NewerServerVersionOpensTheUpdatePopup()
        {
            using var phone = new Phone(serverVersion: "9.0.0");
            await Phone.WaitFor<Update_PopupView>();
        }
    }
}
