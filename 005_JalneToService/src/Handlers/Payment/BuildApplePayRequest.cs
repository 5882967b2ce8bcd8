/*
 * Sends an ApplePayRequest payload as an authenticated JSON POST. The constructors fill
 * PaymentRequest, and Body serializes it to UTF-8 JSON on first read and caches the bytes.
 * CustomHeaders adds the bearer Authorization header from AccessToken. Because of that cache,
 * PaymentRequest must be fully populated before anything first reads Body.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Text;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Payment;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Payment
{
    public class BuildApplePayRequest:UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Holds the cached serialized body and stays null until Body is first read. Edits to
        /// PaymentRequest after that read, or replacing it, are not sent.
        /// </summary>
        private byte[] _body;

        /// <summary>
        /// Starts with an empty ApplePayRequest whose fields the caller sets before Body is read.
        /// </summary>
        public BuildApplePayRequest()
        {
            PaymentRequest = new ApplePayRequest();
        }

        /// <summary>
        /// Copies the four token values straight into a new ApplePayRequest. No argument is checked
        /// here.
        /// </summary>
        public BuildApplePayRequest(string data, string EphemeralPublicKey, string PublicKeyHash, string TransactionId)
        {
            PaymentRequest = new ApplePayRequest() {Data = data,EphemeralPublicKey = EphemeralPublicKey,PublicKeyHash = PublicKeyHash,TransactionId = TransactionId };
        }

        public override string Url
        {
            // Targets the RESOURCE_BUILD_CART path under the mobile resource, the same path
            // BuildCartRequest uses.
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE,ServiceEndpoints.RESOURCE_BUILD_CART); }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // The serializer runs only on this first read; later reads return the same
                    // array.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<ApplePayRequest>(PaymentRequest));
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
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Built fresh on each read from the current AccessToken.
                headers.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return headers;
            }
        }

        public ApplePayRequest PaymentRequest { get; set; }

    }
}
