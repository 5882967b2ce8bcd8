/*
 * Builds an authenticated JSON POST that adds a payment method through the mobile AddPayMethod
 * endpoint. The caller fills the AddPaymentMethod model created by the constructor. The transport
 * then reads Url, Body, ContentType and CustomHeaders. Body serializes the model on its first read
 * and keeps those bytes. The Authorization header is rebuilt from the current session's token each
 * time it is read.
 */
using System.Collections.Generic;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class AddPaymentMethodRequest : UserAuthenticationServiceRequest
    {
        public AddPaymentMethodRequest()
        {
            // Pre-creates the model so callers can set its fields directly instead of assigning a
            // new instance.
            AddPaymentMethod = new PaymentMethod();
        }
        public override string Url
        {
            get
            {
                return $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/mobile/AddPayMethod";
            }
        }

        private byte[] _body;
        public override byte[] Body
        {
            get
            {
                // Cached after the first read, so changes to AddPaymentMethod made later are not
                // in the sent body.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(AddPaymentMethod));
                }

                return _body;
            }
        }

        public override HttpServiceStack.Request.HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpMethod.Post; }
        }

        public override string ContentType
        {
            get { return "application/json";}
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                // Built fresh per read, so the token always comes from the session at the moment
                // the headers are gathered.
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "bearer " + AccessToken);
                return _headers;
            }
        }

        /// <summary>
        /// Payload model; its serialized JSON is the entire request body.
        /// </summary>
        public PaymentMethod AddPaymentMethod { get; set; }
    }
}
