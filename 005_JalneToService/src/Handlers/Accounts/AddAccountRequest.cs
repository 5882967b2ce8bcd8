/*
 * Builds an authenticated JSON POST to the mobile Accounts path whose body is the serialized
 * AddAccount model. LocateAccountRequest sends the same model type to a different path.
 */
using HttpServiceStack.Request;
using System.Text;

using System.Collections.Generic;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AddAccountRequest : UserAuthenticationServiceRequest
    {
        #region Private Fields

        private byte[] _body;

        #endregion

        #region Constructor

        public AddAccountRequest()
        {
            // Preset so that callers fill in fields rather than assign a new model.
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
                    "Accounts");
            }
        }

        public override byte[] Body
        {
            get
            {
                // Serialized once on first read and then cached, so later edits to AddAccount, or
                // replacing it, do not change what is sent.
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
                // Each read yields a new dictionary with the token prefixed, so a token abc gives
                // the value "bearer abc".
                var headers = new Dictionary<string, string>();
                headers.Add("Authorization", "bearer " + AccessToken);
                return headers;
            }
        }

        public AddAccount AddAccount { get; set; }

        #endregion
    }
}
