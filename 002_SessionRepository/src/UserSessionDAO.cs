/*
 * Stores a signed-in user's session, biometric setting and renewal credentials as string entries
 * in the platform secure storage, and rebuilds them on request. Every read and write goes through
 * small helpers over SecureStorage, with each value under its own fixed key. Save writes the three
 * groups one after another. The two clear methods remove them again and differ only in whether the
 * session email entry is kept.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SessionRepository
{
	class UserSessionDAO
	{
        private const string SERVICE_ID = "com.example.session";
		private const string ACCESS_TOKEN_USERID = "AccessTokenUserID";
        private const string ACCESS_TOKEN = "AccessToken";
		private const string REFRESH_TOKEN = "RefreshToken";
		private const string EXPRIRES_AT_UTC = "ExpriresAtUtc";
        private const string PASSWORD = "Password";
        private const string EMAIL = "Email";
        private const string BIOMETRIC_AUTH_STATUS = "BiometricAuthStatus";

        /// <summary>
        /// Each group is awaited in turn, so a failure in one write stops the later groups from
        /// being stored. Credentials must not be null, because its properties are read directly.
        /// </summary>
        public static async Task Save(UserSessionModel userSession, RenewCredentials Credentials, bool? biometricAuth)
        {
            await UpdateSessionToken(userSession);
            await UpdateTouchIDStatus(biometricAuth);
            await UpdateRenewCredentials(Credentials);
            
        }

        public static async Task UpdateSessionToken(UserSessionModel updatedSession)
        {
			// The expiry is stored as a tick count in decimal text, or as an empty string when
			// there is none, which GetSession reads back as a null expiry.
			string exp = string.Empty;
			if (updatedSession.ExpriresAtUTC.HasValue)
				exp = updatedSession.ExpriresAtUTC.Value.Ticks.ToString();

			await SaveValue(ACCESS_TOKEN_USERID, updatedSession.Email);
			await SaveValue(ACCESS_TOKEN, updatedSession.AccessToken);
			// Secure storage refuses null, so a session without a refresh token stores an empty one.
			await SaveValue(REFRESH_TOKEN, GetValidValue(updatedSession.RefreshToken));
			await SaveValue(EXPRIRES_AT_UTC, exp);
		}

        #region Configuration
        /// <summary>
        /// A null status deletes the entry instead of writing one, so
        /// GetBiometricAuthenticationStatus then returns null; true or false is stored as the text
        /// bool.ToString produces.
        /// </summary>
        public static async Task UpdateTouchIDStatus(bool? status)
        {
            if(status != null)
                await SaveValue(BIOMETRIC_AUTH_STATUS, status.ToString());
            else
                RemoveValue(BIOMETRIC_AUTH_STATUS);
        }

		public static async Task<bool?> GetBiometricAuthenticationStatus()
		{
			// A missing key yields null here, while present but unparseable text yields false,
			// since TryParse leaves touch false.
			var touchAuth = await GetValue(BIOMETRIC_AUTH_STATUS);
			if (touchAuth != null)
			{
				bool touch = false;
				bool.TryParse(touchAuth, out touch);
				return touch;
			}
			return null;
		}
		#endregion

        #region Credentials
        public static async Task UpdateRenewCredentials(RenewCredentials credentials)
        {
            //Save email to keychain on login
            await SaveValue(PASSWORD, credentials.Password);
            await SaveValue(EMAIL, credentials.Email);
        }


        /// <summary>
        /// Always returns a new object; either field is null when its key was never saved or has
        /// been cleared.
        /// </summary>
        public async static Task<RenewCredentials> GetRenewCredentials()
        {
            var credentials = new RenewCredentials();
            credentials.Email = await GetValue(EMAIL);
            credentials.Password = await GetValue(PASSWORD);
            return credentials;
        }
        
        /// <summary>
        /// Reads the email stored with the session token, not the one saved with the renewal
        /// credentials.
        /// </summary>
        public async static Task<string> GetEmail()
        {
			var userId = await GetValue(ACCESS_TOKEN_USERID);

			return userId;
		}
		#endregion

        #region Session
        public async static Task<UserSessionModel> GetSession()
        {
			// The access token alone decides whether a session exists: if it is null or empty,
			// null is returned.
			var token = await GetValue(ACCESS_TOKEN);
			var refresh = await GetValue(ACCESS_TOKEN_USERID);
			var rtoken = await GetValue(REFRESH_TOKEN);
			if (!string.IsNullOrEmpty(token))
			{
				UserSessionModel session = new UserSessionModel();
				session.AccessToken = token;
				session.RefreshToken = rtoken;
				session.Email = refresh;
				var expDateStr = await GetValue(EXPRIRES_AT_UTC);
				long expDate;
				// Stored ticks come back as a DateTime with Kind Unspecified. If the value is
				// empty or does not parse, the expiry is left null.
				if (long.TryParse(expDateStr, out expDate))
					session.ExpriresAtUTC = new DateTime(expDate);
				else
					session.ExpriresAtUTC = null;
				return session;
			}
			else
			{
				return null;
			}
		}

        public static void Clear()
        {
            ClearConfiguration();
            ClearRenewCredentials();
            ClearSession();
            clearEmail();
        }

        /// <summary>
        /// Keeps the ACCESS_TOKEN_USERID entry, so GetEmail still returns the last session email
        /// afterwards.
        /// </summary>
        public static void ClearSessionWithoutEmail()
        {
            ClearConfiguration();
            ClearRenewCredentials();
            ClearSession();
        }
        #endregion 

        #region Helpers
        private async static Task SaveValue(string key, string value)
        {
            await SecureStorage.SetAsync(key, value);
		}

        private static void RemoveValue(string key)
        {
            SecureStorage.Remove(key);
        }

        /// <summary>
        /// SecureStorage.GetAsync yields null for a missing key, which callers treat as not set.
        /// </summary>
        private async static Task<string> GetValue(string key)
        {
            string fileContent = await SecureStorage.GetAsync(key);
            return fileContent;
		}

        /// <summary>
        /// Whitespace-only input, such as a single space, is also stored as empty.
        /// </summary>
        private static string GetValidValue(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return  string.Empty;
            }

            return value;
        }
        #endregion

        /// <summary>
        /// Leaves ACCESS_TOKEN_USERID in place; clearEmail removes it separately.
        /// </summary>
        private static void ClearSession()
        {
			SecureStorage.Remove(ACCESS_TOKEN);
			SecureStorage.Remove(REFRESH_TOKEN);
			SecureStorage.Remove(EXPRIRES_AT_UTC);
		}
        private static void clearEmail()
        {
            SecureStorage.Remove(ACCESS_TOKEN_USERID);            
        }

        private static void ClearRenewCredentials()
        {
            SecureStorage.Remove(EMAIL);
            SecureStorage.Remove(PASSWORD);
        }

        private static void ClearConfiguration()
        {
            SecureStorage.Remove(BIOMETRIC_AUTH_STATUS);
            
        }
	}

}
