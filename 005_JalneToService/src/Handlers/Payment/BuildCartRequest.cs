/*
 * Posts a BuildCart model as JSON to the build-cart resource with a bearer Authorization header.
 * The constructor supplies an empty BuildCart for the caller to fill. Body serializes it once and
 * caches the bytes, so every change to BuildCart must happen before the first read of Body.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Text;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Payment;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Payment
{
    public class BuildCartRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Null until Body is first read. After that it is reused even if BuildCart changes.
        /// </summary>
        private byte[] _body;

        public BuildCartRequest()
        {
            // Keeps BuildCart non-null so callers can set its fields directly.
            BuildCart = new BuildCart();
        }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE,ServiceEndpoints.RESOURCE_BUILD_CART); }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Serialized to UTF-8 JSON, which matches the APPLICATION_JSON content type
                    // below.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<BuildCart>(BuildCart));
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
                // Adds "BEARER AccessToken" as the Authorization value, in a new dictionary per
                // read.
                customheaders.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return customheaders;
            }
        }

        public BuildCart BuildCart { get; set; }

    }
}
