/*
 * Builds an unauthenticated POST to the customer SendVerifyEmailLink endpoint. The JSON body is
 * this request object itself, carrying the address under the name email.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using Newtonsoft.Json;
using System.Text;

using System;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Authentication
{
    public class ResendVerifyEmailLinkRequest : HttpRequest
    {
        /// <summary>
        /// The attribute gives the property the name email in the serialized body.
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
                    "customer", "SendVerifyEmailLink");
            }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Email must be set before the first read of Body, because the serialized
                    // bytes are cached and reused afterwards.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(this));
                }
                return _body;
            }
        }

        public override HttpMethod HttpMethodType
        {
            get { return HttpMethod.Post; }
        }

        public override string ContentType
        {
            get { return "application/json"; }
        }

        #endregion
    }
}
