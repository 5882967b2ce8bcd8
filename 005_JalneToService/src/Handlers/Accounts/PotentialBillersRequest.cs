/*
 * Describes an authenticated GET to the potential-billers resource. Its URL is built from the
 * shared ServiceEndpoints parts, and the user's access token is sent as a bearer Authorization
 * header.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class PotentialBillersRequest: UserAuthenticationServiceRequest
    {
        public override string Url
        {
            get
            {
                return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE, ServiceEndpoints.RESOURCE_POTENTIAL_BILLERS);
            }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get
            {
                return HttpRequest.HttpMethod.GET;
            }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {                
                // A new dictionary is built on every read, so the header always uses the current
                // AccessToken value.
                return new Dictionary<string, string>
                {
                    { "Authorization", "bearer " + AccessToken }
                };
            }
        }
    }
}
