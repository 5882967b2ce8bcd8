/*
 * Describes an authenticated GET that searches billers by free text. SearchText goes in the query
 * string and the access token goes in a bearer Authorization header.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class SearchBillerRequest: UserAuthenticationServiceRequest
    {
        public string SearchText { get; set; }
        public override string Url
        {
            get
            {
                // string.Format inserts SearchText exactly as given; a null value produces
                // searchText= with nothing after it.
                return string.Format("{0}://{1}/{2}/{3}?{4}={5}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE, ServiceEndpoints.RESOURCE_SEARCH, "searchText", SearchText);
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
                return new Dictionary<string, string>
                {
                    { "Authorization", "bearer " + AccessToken }
                };
            }
        }
    }
}
