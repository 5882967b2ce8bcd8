/*
 * Describes an authenticated GET of the mobile Accounts endpoint, sending no body and only a
 * bearer Authorization header built from AccessToken.
 */
using HttpServiceStack.Request;

using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AccountsRequest : UserAuthenticationServiceRequest
    {
        #region Constructor

        public AccountsRequest()
            : base()
        {
        }

        #endregion

        #region Public Properties

        public override string Url
        {
            get
            {
                // AddAccountRequest posts to the same /mobile/Accounts path; only the HTTP method
                // tells the two requests apart.
                return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN,
                    "mobile", 
                    "Accounts");
            }
        }

        public override HttpMethod HttpMethodType
        {
            get { return HttpMethod.GET; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                // Rebuilt on each read, so a refreshed AccessToken is picked up.
                var headers = new Dictionary<string, string>();
                headers.Add("Authorization", "bearer " + AccessToken);
                return headers;
            }
        }

        #endregion
    }
}
