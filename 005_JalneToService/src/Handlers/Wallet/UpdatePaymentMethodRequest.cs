/*
 * Builds an authenticated JSON POST that edits an existing payment method through the mobile
 * EditPayMethod endpoint. The caller fills the PaymentMethod model created by the constructor.
 * Body serializes it once on first read and caches the result. The bearer header is rebuilt from
 * the current session's token on each read.
 */
using System.Collections.Generic;
using HttpServiceStack.Request;
using System.Text;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class UpdatePaymentMethodRequest : UserAuthenticationServiceRequest
    {
        public UpdatePaymentMethodRequest()
        {
            // Uses the same PaymentMethod model as the add request, so both send the same JSON
            // shape.
            UpdatePaymentMethod = new PaymentMethod();
        }
        public override string Url
        {
            get
            {
                return
                    $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/mobile/EditPayMethod";
            }
        }

        private byte[] _body;
        public override byte[] Body
        {
            get
            {
                // Serialized and cached on first access, so changes to UpdatePaymentMethod after
                // that are not sent.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(UpdatePaymentMethod));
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
                // A new dictionary per read, so the token reflects the session at the moment the
                // headers are gathered.
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "bearer " + AccessToken);
                return _headers;
            }
        }

        /// <summary>
        /// Model whose serialized JSON forms the entire request body.
        /// </summary>
        public PaymentMethod UpdatePaymentMethod { get; set; }
    }
}
