/*
 * Keeps one session cached in a static field for the whole app. GetCurrentSession loads it from
 * UserSessionDAO on first use, SaveSession updates it, and the other reads and writes go straight
 * to the DAO. GetCurrentSession and SaveSession share a one-slot semaphore, so a load and a save
 * never run at once. LogOut and both clear methods drop the cache, so the next GetCurrentSession
 * reloads from storage, and ClearSession also clears the stored data.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SessionRepository
{
    public class UserSessionRepository
    {
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        private static UserSessionModel? _currentSession = null;

        public static void LogOut()
        {
            _currentSession = null;
            // Sends through Xamarin.Forms MessagingCenter with a string as sender, so it reaches
            // subscribers registered for sender type string and the message "Logout".
            MessagingCenter.Send("UserSessionRepository", "Logout");
        }

        public static void ClearSession()
        {
            UserSessionDAO.Clear();
            _currentSession = null;
        }

        public static void ClearCurrentSession()
        {
            _currentSession = null;
        }
        public static async Task<string?> GetEmail()
        {
            return await UserSessionDAO.GetEmail();
        }

        public static async Task<UserSessionModel?> GetCurrentSession()
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                if (_currentSession == null)
                    _currentSession = await UserSessionDAO.GetSession();

                return _currentSession;
            }
            finally
            {
                // Released in finally so a failing DAO call does not leave the semaphore held and
                // block every later caller.
                semaphoreSlim.Release();
            }
        }
        public static async Task<RenewCredentials?> GetRenewCredentials()
        {
            return await UserSessionDAO.GetRenewCredentials();
        }

        public static async Task<bool?> GetBiometricAuthStatus()
        {
            return await UserSessionDAO.GetBiometricAuthenticationStatus();
        }
        public static async Task SaveSession(UserSessionModel session)
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                if (session == null || string.IsNullOrEmpty(session.Email) || string.IsNullOrEmpty(session.AccessToken))
                    throw new ArgumentNullException();

                if (_currentSession == null)
                    _currentSession = new UserSessionModel();

                // Fields are copied into the cached object instead of replacing it, so objects
                // already returned by GetCurrentSession see the new tokens and keep their lock
                // state.
                _currentSession.AccessToken = session.AccessToken;
                _currentSession.RefreshToken = session.RefreshToken;
                _currentSession.Email = session.Email;
                _currentSession.IsTempLogin = session.IsTempLogin;
                _currentSession.ExpriresAtUTC = session.ExpriresAtUTC;

                // Stores the caller's session object, not the cached copy.
                await UserSessionDAO.UpdateSessionToken(session);
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        public static void SaveBiometricAuthStatus(bool? status)
        {
            UserSessionDAO.UpdateTouchIDStatus(status).Wait();
        }

        public static void SaveRenewCredentials(RenewCredentials credentials)
        {
            if (credentials == null || string.IsNullOrEmpty(credentials.Email) || string.IsNullOrEmpty(credentials.Password))
                throw new ArgumentNullException();

            UserSessionDAO.UpdateRenewCredentials(credentials).Wait();
        }

        public async static Task<bool> Test()
        {
            var _currentSession = await GetCurrentSession();
            // A null expiry makes the lifted comparison false, so a session with no expiry returns
            // false. One that expired a second ago returns true, with none of IsTokenExpired's
            // 240-second margin.
            if (_currentSession == null || _currentSession.ExpriresAtUTC < DateTime.UtcNow)
                return true;
            else
                return false;
        }
    }
}
