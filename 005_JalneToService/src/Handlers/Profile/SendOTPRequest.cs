/*
 * Sends an authenticated GET, with no body or query parameters, to the same customer resource that
 * GenerateMobileVerificationCodeRequest posts to. Only the method and the absent body differ
 * between the two. The bearer Authorization header is built from AccessToken each time
 * CustomHeaders is read.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Profile;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class SendOTPRequest : UserAuthenticationServiceRequest
    {

        public override string Url
        {
            // The resource segment is RESOURCE_GENERATE_MOBILE_VERIFICATION_CODE, identical to the
            // POST variant.
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_CUSTOMER, ServiceEndpoints.RESOURCE_GENERATE_MOBILE_VERIFICATION_CODE); }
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
                // A new dictionary per read, so the latest AccessToken is used.
                headers.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return headers;
            }
        }
    }
}
