/*
 * Builds an unauthenticated POST to the customer Login endpoint with the UserLoginModel serialized
 * as UTF-8 JSON.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using System.Text;

using System;
using JalneTo.Service.Models.Authentication;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Authentication
{
    public class LoginRequest : HttpRequest
    {
        /// <summary>
        /// Not initialized by this class, so it must be set before Body is first read.
        /// </summary>
        public UserLoginModel loginModel { get; set; }

        #region Private Fields

        private byte[] _body;

        #endregion

        #region Public Properties

        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN,
                    "customer", "Login");
            }
        }

        public override byte[] Body
        {
            get
            {
                // Serialized on first read and cached, so a later change to loginModel is not
                // sent.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(loginModel));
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
