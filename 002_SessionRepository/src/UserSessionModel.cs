/*
 * Holds one user's session (email, access and refresh tokens, their UTC expiry, a temp-login flag)
 * and an in-memory lock flag that callers switch with Lock and Unlock. RenewCredentials carries
 * the email, password and temp-login flag used to renew a login.
 */
using System;

namespace SessionRepository
{
    public class UserSessionModel
    {
        private bool _isSessionLock = true; // defaut is true, locked
        public string? Email { get; set; }

        public bool IsTempLogin { get; set; }

        public string? AccessToken { get; set; }

        public string? RefreshToken { get; set; }

        public DateTime? ExpriresAtUTC { get; set; }

        public bool IsTokenExpired()
        {
            bool isExpired = false;

            // Expiry counts as reached 240 seconds early, so a token with 200 seconds left reports
            // expired and one with 300 left does not. A null expiry never reports expired.
            var expires = DateTime.UtcNow.AddSeconds(240);
            if (ExpriresAtUTC != null && ExpriresAtUTC < expires)
                isExpired = true;

            return isExpired;
        }

        public bool IsLocked()
        {
            return _isSessionLock;
        }

        public void Lock()
        {
            _isSessionLock = true;
        }

        public void Unlock()
        {
            _isSessionLock = false;
        }
    }

    public class RenewCredentials
    {
        public string? Email { get; set; }
        public string? Password { get; set; }
        public bool IsTempLogin { get; set; }
    }
}
