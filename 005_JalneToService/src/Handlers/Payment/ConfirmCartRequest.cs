/*
 * Posts a ConfirmCart model as authenticated JSON to the confirm-cart resource. The constructor
 * creates an empty ConfirmCart for the caller to populate. The first read of Body serializes it to
 * UTF-8 and caches the bytes, so the model must be complete by then. CustomHeaders supplies the
 * bearer Authorization header from AccessToken.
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
    public class ConfirmCartRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Null until Body is first read. After that, the same bytes are returned regardless of
        /// later edits.
        /// </summary>
        private byte[] _body;

        public ConfirmCartRequest()
        {
            // Gives callers a non-null ConfirmCart to fill.
            ConfirmCart = new ConfirmCart();
        }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE, ServiceEndpoints.RESOURCE_CONFIRM_CART); }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Serialized only once, on this first read.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<ConfirmCart>(ConfirmCart));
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
                // Rebuilt per read, so the current AccessToken is used.
                customheaders.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return customheaders;
            }
        }

        public ConfirmCart ConfirmCart { get; set; }
    }
}
