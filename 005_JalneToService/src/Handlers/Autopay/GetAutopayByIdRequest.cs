/*
 * Describes an authenticated GET to mobile/GetAutopay that fetches one autopay by the autopayId
 * query parameter. It overrides neither Body nor ContentType, so those come from its base classes.
 * It adds a bearer Authorization header.
 */
using System;
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class GetAutopayByIdRequest : UserAuthenticationServiceRequest
    {

        /// <summary>
        /// A plain long, so an unset id is sent as autopayId=0.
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
                                          "GetAutopay",
                                           "autopayId",
                                          AutopayId
                    );
            }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpMethod.Get; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                var obj = new Dictionary<string, string>();

                // Rebuilt on each read from the current AccessToken.
                obj.Add("Authorization", "bearer " + AccessToken);

                return obj;
            }
        }
    }
}
