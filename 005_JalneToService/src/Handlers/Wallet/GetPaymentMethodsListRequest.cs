/*
 * Builds an authenticated GET, with no parameters, for the user's list of payment methods from the
 * mobile PayMethods endpoint. The bearer header is rebuilt from the current session's token on
 * every read.
 */
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class GetPaymentMethodsListRequest : UserAuthenticationServiceRequest
    {
        public override string Url
        {
            get
            {
                // The list is scoped only by the bearer token, since the URL carries no user or
                // account identifier.
                return
                    $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/mobile/PayMethods";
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
                // Each read creates a new dictionary, so a token refreshed in the session is
                // picked up on the next send.
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "bearer " + AccessToken);
                return _headers;
            }
        }
    }
}
