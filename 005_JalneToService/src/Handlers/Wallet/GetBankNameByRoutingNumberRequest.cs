/*
 * Builds an authenticated GET that looks up a bank name for a routing number via the mobile
 * endpoint. The number travels only in the query string, and the bearer header is rebuilt from the
 * current session on each read.
 */
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class GetBankNameByRoutingNumberRequest : UserAuthenticationServiceRequest
    {
        public override string Url
        {
            get
            {
                // RoutingNumber is inserted as written; a null value leaves routingNumber= empty
                // in the URL.
                return
                    $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/mobile/GetBankNameByRoutingNumber?routingNumber={RoutingNumber}";
            }
        }

        public override HttpServiceStack.Request.HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpMethod.Get; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "bearer " + AccessToken);
                return _headers;
            }
        }

        /// <summary>
        /// Set before the request is sent, since Url reads it each time it is built.
        /// </summary>
        public string RoutingNumber { get; set; }
    }
}
