/*
 * Builds an authenticated POST that sends the ChangePassword model as JSON to the customer
 * change-password endpoint. The caller fills Password, and the HTTP layer then reads Url, Body,
 * ContentType and CustomHeaders. The body is serialized once, on first read, and the bearer token
 * is read from the current session whenever the headers are built.
 */
using System.Collections.Generic;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Profile;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class ChangePasswordRequest : UserAuthenticationServiceRequest
    {
        public ChangePasswordRequest()
        {
            // Starts with an empty model so callers can set fields on Password without a null
            // check.
            Password  = new ChangePassword();
        }

        public override string Url
        {
            get
            {
                return
                    $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/customer/ChangePassword";
            }
        }

        private byte[] _body;
        public override byte[] Body
        {
            get
            {
                // Serialized and cached on first access, so edits to Password, or a replacement of
                // it, made after that are not in the sent body.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(Password));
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
                // A new dictionary is built on every read, so each read pulls the session's token
                // at that moment and prefixes it with the bearer scheme.
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "bearer " + AccessToken);
                return _headers;
            }
        }

        /// <summary>
        /// The object serialized into the body, so its JSON shape decides what the endpoint
        /// receives.
        /// </summary>
        public ChangePassword Password { get; set; }
    }
}
