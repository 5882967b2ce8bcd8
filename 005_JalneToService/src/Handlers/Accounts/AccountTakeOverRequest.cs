/*
 * Builds an authenticated POST to the mobile AccountTakeOver endpoint. The JSON body is the
 * serialized AccountTakeOver model, and the access token is sent as a bearer Authorization header.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Text;

using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AccountTakeOverRequest : UserAuthenticationServiceRequest
    {
        #region Private Fields

        private byte[] _body;

        #endregion


        #region Constructor

        public AccountTakeOverRequest()
        {
            // Starts with an empty model so callers can set its fields without a null check.
            AccountTakeOver = new AccountTakeOver();
        }

        #endregion

        #region Public Properties

        public override string Url
        {
            get
            {
                return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN,
                    "mobile", "AccountTakeOver");
            }
        }

        public override byte[] Body
        {
            get
            {
                // The body is serialized on first read and cached in _body, so changes to
                // AccountTakeOver made after that read, or replacing it, are not sent.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(AccountTakeOver));
                }

                return _body;
            }
        }

        public override HttpMethod HttpMethodType
        {
            get { return HttpMethod.POST; }
        }

        public override string ContentType
        {
            get
            {
                return "application/json";
            }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                var headers = new Dictionary<string, string>();
                // Built fresh on each read, so it reflects the AccessToken at the moment the
                // headers are taken.
                headers.Add("Authorization", "bearer " + AccessToken);
                return headers;
            }
        }
        public AccountTakeOver AccountTakeOver { get; set; }

        #endregion
    }
}
