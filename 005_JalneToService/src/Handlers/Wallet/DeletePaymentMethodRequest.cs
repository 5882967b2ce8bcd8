/*
 * Builds an authenticated JSON POST that removes a payment method by wallet id through the mobile
 * DeletePayMethod endpoint. The id goes into the query string, and the body is produced by
 * serializing this request object on first read and then caching it. The Authorization header is
 * rebuilt from the current session's token on each read.
 */
using System.Collections.Generic;
using System.Text;
using HttpServiceStack.Request;
using Newtonsoft.Json;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class DeletePaymentMethodRequest : UserAuthenticationServiceRequest
    {
        public override string Url
        {
            get
            {
                // WalletId is formatted into the query string; for example, 42 gives a URL ending
                // in DeletePayMethod?walletId=42, and an unset id sends 0.
                return
                    $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/mobile/DeletePayMethod?walletId={WalletId}";
            }
        }

        private byte[] _body;
        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Serializes this request rather than a separate model, and keeps the result
                    // after the first read.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(this));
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
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "bearer " + AccessToken);
                return _headers;
            }
        }

        /// <summary>
        /// JSON name for the id when this object is serialized into the body.
        /// </summary>
        [JsonProperty("walletId")]
        public long WalletId { get; set; }
    }
}
