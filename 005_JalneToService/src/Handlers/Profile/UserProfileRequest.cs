/*
 * Sends an authenticated GET, with no body, for the logged-in user's profile under the customer
 * resource. The only header is Authorization, set to the BEARER constant, a space and AccessToken,
 * and it is rebuilt on every read.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class UserProfileRequest : UserAuthenticationServiceRequest
    {

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_CUSTOMER, ServiceEndpoints.RESOURCE_GET_LOGGED_IN_USER_PROFILE); }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.HttpGet; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // A new dictionary each read, so a refreshed AccessToken is picked up.
                headers.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return headers;
            }
        }
    }
}
