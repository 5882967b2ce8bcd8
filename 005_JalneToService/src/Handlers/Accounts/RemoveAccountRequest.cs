/*
 * Describes an authenticated POST that removes one account, with the account id carried in the
 * query string rather than in the body.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class RemoveAccountRequest: UserAuthenticationServiceRequest
    {
        public long AccountId { get; set; }
        public override string Url
        {
            get
            {
                // For AccountId 42, the path ends in RESOURCE_REMOVE_ACCOUNT followed by
                // ?accountId=42; an unset id is sent as accountId=0.
                return string.Format("{0}://{1}/{2}/{3}?{4}={5}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE, ServiceEndpoints.RESOURCE_REMOVE_ACCOUNT,
                    "accountId", AccountId);
            }
        }

        /// <summary>
        /// The body is an empty array, so the POST sends no payload even though the content type is
        /// declared as JSON.
        /// </summary>
        byte[] _body = new byte[] { };
        public override byte[] Body
        {
            get
            {
                return _body;
            }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get
            {
                return HttpRequest.HttpMethod.POST;
            }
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
                return new Dictionary<string, string>
                {
                    { "Authorization", "bearer " + AccessToken }
                };
            }
        }
    }
}
