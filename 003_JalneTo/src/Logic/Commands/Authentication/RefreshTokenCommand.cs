/*
 * Holds the token, refresh token and email for a token refresh command, storing each value through
 * the base class's SetValue.
 */
using System;

namespace JalneTo.Logic.Commands.Authentication
{
    public class RefreshTokenCommand : CommandBase
    {
        /// <summary>
        /// All three fields start as empty strings, so a read before any set returns "" rather than
        /// null.
        /// </summary>
        private string _token = string.Empty;
        private string _refreshToken = string.Empty;
        private string _email = string.Empty;
        public string Token
        {
            get
            {
                // Only Token is trimmed on read, so " abc " reads back as "abc"; a stored null
                // stays null through ?.
                return _token?.Trim();
            }
            set
            {
                SetValue(ref _token, value);
            }
        }

        public string RefreshToken
        {
            get
            {
                return _refreshToken;
            }
            set
            {
                SetValue(ref _refreshToken, value);
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                SetValue(ref _email, value);
            }
        }
    }
}
