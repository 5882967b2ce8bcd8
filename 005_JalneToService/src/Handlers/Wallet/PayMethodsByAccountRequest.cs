/*
 * Builds an authenticated JSON POST that asks the mobile PayMethodsByAccount endpoint for payment
 * methods tied to an account. The caller fills the PayMethodsByAccount model created by the
 * constructor. Body serializes it once on first read and caches the bytes. The bearer header is
 * rebuilt from the current session's token on each read.
 */
using System.Collections.Generic;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class PayMethodsByAccountRequest : UserAuthenticationServiceRequest
    {
        public PayMethodsByAccountRequest()
        {
            // Pre-created so callers can set its fields without assigning a new instance first.
            PayMethodsByAccount = new PayMethodsByAccount();
        }
        public override string Url
        {
            get
            {
                return
                    $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/mobile/PayMethodsByAccount";
            }
        }

        private byte[] _body;
        public override byte[] Body
        {
            get
            {
                // Cached after the first read, so later edits to PayMethodsByAccount are not in
                // the sent body.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(PayMethodsByAccount));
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
                // A fresh dictionary per read, with the token taken from the session at that
                // moment.
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "bearer " + AccessToken);
                return _headers;
            }
        }

        /// <summary>
        /// Filter model whose serialized JSON is the whole request body.
        /// </summary>
        public PayMethodsByAccount PayMethodsByAccount { get; set; }
    }
}
