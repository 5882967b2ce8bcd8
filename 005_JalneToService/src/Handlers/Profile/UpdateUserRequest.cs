/*
 * Posts a User model as authenticated JSON to the customer update resource. The constructor
 * creates an empty User in CustomerRequest for the caller to fill. Body serializes it to UTF-8 on
 * first read and caches the bytes, so every profile change must be made before then. CustomHeaders
 * adds the bearer Authorization header from AccessToken.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Text;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Authentication;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class UpdateUserRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Null until Body is first read. After that, edits to CustomerRequest are not sent.
        /// </summary>
        private byte[] _body;

        public UpdateUserRequest()
        {
            // Keeps CustomerRequest non-null so its fields can be set directly.
            CustomerRequest = new User();
        }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_CUSTOMER, ServiceEndpoints.RESOURCE_UPDATE); }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // The serializer runs only on the first read.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<User>(CustomerRequest));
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
                // Rebuilt per read with the BEARER constant, a space and AccessToken.
                customheaders.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return customheaders;
            }
        }

        public User CustomerRequest { get; set; }

    }
}
