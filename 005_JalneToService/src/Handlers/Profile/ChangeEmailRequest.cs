/*
 * Posts a ChangeEmail model as authenticated JSON to the change-email resource under the customer
 * path. The constructor prepares an empty ChangeEmail in NewEmail. Body serializes it to UTF-8
 * once and caches the bytes, so NewEmail must be complete before the first read. CustomHeaders
 * adds the bearer Authorization header.
 */
using System.Collections.Generic;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Models.Profile;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;
using JalneTo.Service.Handlers.Base;

namespace JalneTo.Service.Handlers.Profile
{
    public class ChangeEmailRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Null until Body is first read. Later edits to NewEmail are then ignored.
        /// </summary>
        private byte[] _body;

        public ChangeEmailRequest()
        {
            // Ensures NewEmail is non-null before callers fill it in.
            NewEmail = new ChangeEmail();
        }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_CUSTOMER, ServiceEndpoints.RESOURCE_CHANGE_EMAIL); }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Serializes the current NewEmail exactly once.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<ChangeEmail>(NewEmail));
                }
                return _body;
            }
        }
        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.HttpPost; }
        }
        public override string ContentType
        {
            get { return ServiceConstants.APPLICATION_JSON; }
        }


        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> customheaders = new Dictionary<string, string>();
                // Built fresh on each read from the current AccessToken.
                customheaders.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return customheaders;
            }
        }

        public ChangeEmail NewEmail
        {
            get;
            set;
        }

    }
}
