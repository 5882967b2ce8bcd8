/*
 * Sends an unauthenticated POST to the customer SendForgotPasswordEmail endpoint, with the request
 * object itself serialized as the JSON body.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using Newtonsoft.Json;
using System.Text;

using System;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Authentication
{
    public class ForgotPasswordRequest : HttpRequest
    {
        /// <summary>
        /// Written under the JSON name email when the request object is serialized into Body.
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        #region Private Fields

        private byte[] _body;

        #endregion

        #region Public Properties
        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN,
                    "customer", "SendForgotPasswordEmail");
            }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // The request object itself is serialized, which is how Email reaches the
                    // body. The bytes are cached after the first read, so Email must be set before
                    // then.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(this));
                }
                return _body;
            }
        }

        public override HttpMethod HttpMethodType
        {
            get { return HttpMethod.POST; }
        }

        public override string ContentType
        {
            get { return "application/json"; }
        }

        #endregion
    }
}
