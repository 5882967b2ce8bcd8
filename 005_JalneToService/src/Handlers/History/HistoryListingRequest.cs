/*
 * Builds an authenticated GET for the payment-history listing, with no request body. Url appends
 * MonthsBack as the monthsBack query parameter, and CustomHeaders adds a bearer Authorization
 * header from the inherited AccessToken. Url is recomputed on every read, so MonthsBack only has
 * to be set before the request reads it.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.History
{
    public class HistoryListingRequest : UserAuthenticationServiceRequest
    {

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}?{4}={5}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE, ServiceEndpoints.RESOURCE_RESCHEDULE_PAYMENT_HISTORY, "monthsBack", MonthsBack); }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.HttpGet; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The value is the BEARER constant, one space, then AccessToken.
                headers.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return headers;
            }
        }

        public int MonthsBack { get; set; }
    }
}
