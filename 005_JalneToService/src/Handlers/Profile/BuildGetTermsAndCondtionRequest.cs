/*
 * Describes a parameterless GET to the customer terms-and-conditions endpoint, with the address
 * built from the shared ServiceEndpoints scheme and domain. It derives from HttpRequest directly,
 * so it adds no bearer header of its own.
 */
using HttpServiceStack.Request;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class BuildGetTermsAndCondtionRequest : HttpRequest
    {
        public override string Url
        {
            get
            {                
               return $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/customer/GetTermsAndConditions";
            }
        }

        public override HttpServiceStack.Request.HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpMethod.Get; }
        }
    }
}
