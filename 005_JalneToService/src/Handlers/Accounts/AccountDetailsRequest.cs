/*
 * Describes an authenticated GET that fetches the details of one e-bill. The bill id goes into the
 * query string and the access token into a bearer Authorization header.
 */
using HttpServiceStack.Request;

using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AccountDetailsRequest : UserAuthenticationServiceRequest
    {
        #region Constructor

        public AccountDetailsRequest()
            : base()
        {
        }

        #endregion

        #region Public Properties

        public override string Url
        {
            get
            {
                // EbillId is formatted straight into the query, so an id of 42 gives a URL ending
                // in /mobile/GetEbillDetails?eBillId=42. An unset id is sent as 0.
                return string.Format("{0}://{1}/{2}/{3}?{4}={5}", ServiceEndpoints.SCHEME, 
                    ServiceEndpoints.DOMAIN,
                    "mobile", 
                    "GetEbillDetails", 
                    "eBillId", EbillId);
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
                // A new dictionary is built on every read, so the header always carries the
                // current AccessToken.
                var headers = new Dictionary<string, string>();
                headers.Add("Authorization", "bearer " + AccessToken);
                return headers;
            }
        }
        public long EbillId { get; set; }

        #endregion
    }
}
