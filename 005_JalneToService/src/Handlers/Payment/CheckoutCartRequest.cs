/*
 * Posts a CheckoutCart model as authenticated JSON to the checkout-cart resource. An empty
 * CheckoutCart is created up front for the caller to fill. Body serializes it to UTF-8 once and
 * caches the result, and the Authorization header is rebuilt from AccessToken whenever
 * CustomHeaders is read.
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
    public class CheckoutCartRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Caches the JSON bytes after the first Body read. Changes to CheckoutCart after that
        /// point are not sent.
        /// </summary>
        private byte[] _body;

        public CheckoutCartRequest()
        {
            // Ensures CheckoutCart is never null before the caller sets its fields.
            CheckoutCart = new CheckoutCart();
        }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE, ServiceEndpoints.RESOURCE_CHECKOUT_CART); }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Runs once; later reads return the cached array.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<CheckoutCart>(CheckoutCart));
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
                // The value is the BEARER constant, a space and the current AccessToken.
                customheaders.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return customheaders;
            }
        }

        public CheckoutCart CheckoutCart { get; set; }
    }
}
