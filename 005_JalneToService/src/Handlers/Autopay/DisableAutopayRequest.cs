/*
 * Describes an authenticated POST to mobile/DisableAutopay. The autopay to turn off is identified
 * only by the autopayId query parameter. The body is empty, and the caller's access token goes in
 * a bearer Authorization header.
 */
using System;
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class DisableAutopayRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Defaults to 0, which is sent as autopayId=0 if the property is never set.
        /// </summary>
        public long AutopayId { get; set; }

        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}?{4}={5}",
                                           ServiceEndpoints.SCHEME,
                                           ServiceEndpoints.DOMAIN,
                                           "mobile",
                                           "DisableAutopay",
                                           "autopayId",
                                           AutopayId
                    );
            }
        }

        public override byte[] Body
        {
            get { return _body; }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpMethod.Post; }
        }

        public override string ContentType
        {
            get { return "application/json"; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                var obj = new Dictionary<string, string>();

                obj.Add("Authorization", "bearer " + AccessToken);

                return obj;
            }
        }

        /// <summary>
        /// Field initializers run before any constructor, so this empty array is in place even
        /// though it is declared last, and Body never returns null.
        /// </summary>
        private byte[] _body = new byte[0];
    }
}
