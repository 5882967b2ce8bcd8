/*
 * Builds an authenticated POST to the mobile LocateAccount endpoint. It reuses the AddAccount
 * model as its JSON body and sends the access token as a bearer Authorization header.
 */
using HttpServiceStack.Request;
using Newtonsoft.Json;
using System.Text;

using System.Collections.Generic;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class LocateAccountRequest : UserAuthenticationServiceRequest
    {
        #region Private Fields

        private byte[] _body;

        #endregion

        #region Constructor

        public LocateAccountRequest()
        {
            // This is the same AddAccount type that AddAccountRequest uses, so one model shape
            // serves both requests.
            AddAccount = new AddAccount();
        }

        #endregion

        #region Public Properties

        public override string Url
        {
            get
            {
                return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN,
                    "mobile", 
                    "LocateAccount");
            }
        }

        public override byte[] Body
        {
            get
            {
                // Serialized once on first read; every later read reuses the cached bytes, even if
                // AddAccount has changed since.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(AddAccount));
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
                // Not cached: a new dictionary is built from AccessToken on each read.
                var headers = new Dictionary<string, string>();
                headers.Add("Authorization", "bearer " + AccessToken);
                return headers;
            }
        }

        public AddAccount AddAccount { get; set; }

        #endregion
    }
}
