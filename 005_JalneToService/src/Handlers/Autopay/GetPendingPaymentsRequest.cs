/*
 * Describes an authenticated GET to schedulePayment/GetList with no query parameters. The body and
 * content type come from the base classes. The only added header is a bearer Authorization built
 * from the inherited AccessToken.
 */
using System;
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class GetPendingPaymentsRequest : UserAuthenticationServiceRequest
    {
        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}",
                    ServiceEndpoints.SCHEME,
                    ServiceEndpoints.DOMAIN,
                    "schedulePayment",
                    "GetList");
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

                // A null AccessToken still yields a header, with the value 'bearer ' and nothing
                // after it.
                obj.Add("Authorization", "bearer " + AccessToken);

                return obj;
            }
        }
    }
}
