/*
 * Builds an authenticated POST to the mobile AccountsWithPayers endpoint. It sends the
 * AccountsWithPayers model as UTF-8 JSON with a bearer Authorization header.
 */
using HttpServiceStack.Request;
using Newtonsoft.Json;
using System.Text;

using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Handlers.Base;
using System.Collections.Generic;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AddAccountWithPayersRequest : UserAuthenticationServiceRequest
    {
        #region Private Fields

        private byte[] _body;

        #endregion

        #region Constructor

        public AddAccountWithPayersRequest()
        {
            // A fresh empty model is created for each request instance, so no model is shared
            // between instances.
            AccountsWithPayers = new AccountsWithPayers();
        }

        #endregion

        #region Public Properties

        public override string Url
        {
            get
            {
                return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN,
                    "mobile",
                    "AccountsWithPayers");
            }
        }

        public override byte[] Body
        {
            get
            {
                // Lazy cache: the first read of Body serializes the model and later reads return
                // the same array, so all edits must happen before the body is first read.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(AccountsWithPayers));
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
                // Not cached, unlike Body: every read builds a new dictionary from the current
                // AccessToken.
                var headers = new Dictionary<string, string>();
                headers.Add("Authorization", "bearer " + AccessToken);
                return headers;
            }
        }

        public AccountsWithPayers AccountsWithPayers { get; set; }
        #endregion
    }
}
