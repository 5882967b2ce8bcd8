/*
 * Posts a VerifyMobileNumber model as authenticated JSON to the verify-mobile-verification-code
 * resource. Both constructors leave an empty VerifyMobileNumber in VerificationCode, so the caller
 * sets its fields through that property. Body serializes it to UTF-8 on first read and caches the
 * bytes. CustomHeaders adds the bearer Authorization header from AccessToken.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Text;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Profile;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class VerifyOTPRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Null until Body is first read. Changes to VerificationCode after that are not sent.
        /// </summary>
        private byte[] _body;

        /// <summary>
        /// Leaves VerificationCode empty but non-null for the caller to fill.
        /// </summary>
        public VerifyOTPRequest()
        {
            VerificationCode = new VerifyMobileNumber();
        }

        public VerifyOTPRequest(string otp)
        {
            VerificationCode = new VerifyMobileNumber();
        }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_CUSTOMER, ServiceEndpoints.RESOURCE_VERIFY_MOBILE_VERIFICATION_CODE); }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.HttpPost; }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Serialized once; later reads return this array.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<VerifyMobileNumber>(VerificationCode));
                }
                return _body;
            }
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
                // The value is the BEARER constant, a space and the current AccessToken.
                headers.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return headers;
            }
        }

        public VerifyMobileNumber VerificationCode { get; set; }
    }
}
