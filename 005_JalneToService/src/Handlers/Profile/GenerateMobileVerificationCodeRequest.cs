/*
 * Posts a GenerateVerificationCode model as authenticated JSON to the
 * generate-mobile-verification-code resource. The constructor puts an empty
 * GenerateVerificationCode in MobileNumber for the caller to fill. Body serializes it to UTF-8 on
 * first read and caches the bytes. CustomHeaders adds the bearer Authorization header from
 * AccessToken. All model fields must be set before Body is first read.
 */
using System.Collections.Generic;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Models.Profile;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;
using JalneTo.Service.Handlers.Base;

namespace JalneTo.Service.Handlers.Profile
{
    public class GenerateMobileVerificationCodeRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Holds the cached body. After the first Body read, changes to MobileNumber are not sent.
        /// </summary>
        private byte[] _body;
        public GenerateMobileVerificationCodeRequest()
        {
            // Keeps MobileNumber non-null so its fields can be assigned directly.
            MobileNumber = new GenerateVerificationCode();
        }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_CUSTOMER, ServiceEndpoints.RESOURCE_GENERATE_MOBILE_VERIFICATION_CODE); }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Serialization happens only while the cache is empty.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<GenerateVerificationCode>(MobileNumber));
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
                // The value is the BEARER constant, a space and the current AccessToken.
                headers.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return headers;
            }
        }

        public GenerateVerificationCode MobileNumber { get; set; }

    }
}
