/*
 * Describes an authenticated POST to mobile/EnableAutopay. The autopay is identified by the
 * autopayId query parameter. The request sends an empty body and carries a bearer Authorization
 * header.
 */
using System;
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class EnableAutopayRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// This id is nullable, unlike the ids in the disable and get-by-id requests. When it is
        /// null, String.Format writes nothing for it, so the URL ends in autopayId= with no value.
        /// </summary>
        public long? AutopayId { get; set; }

        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}?{4}={5}",
                                           ServiceEndpoints.SCHEME,
                                           ServiceEndpoints.DOMAIN,
                                           "mobile",
                                           "EnableAutopay",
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
        /// Declared last but initialized before any constructor runs, so Body yields an empty
        /// array, never null.
        /// </summary>
        private byte[] _body = new byte[0];
    }
}
