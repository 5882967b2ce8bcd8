/*
 * Builds an authenticated GET for the statement-history listing. The months-back window goes in
 * the query string, and a bearer Authorization header is built from AccessToken on each read. Its
 * shape matches the payment-history request; only the resource segment differs.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.History
{
    public class StatementListingRequest : UserAuthenticationServiceRequest
    {

        public override string Url
        {
            // With MonthsBack = 6 the query ends in ?monthsBack=6. If it is left unset, 0 is sent.
            get { return string.Format("{0}://{1}/{2}/{3}?{4}={5}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE, ServiceEndpoints.RESOURCE_RESCHEDULE_PAYMENT_STATEMENT_HISTORY, "monthsBack", MonthsBack); }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.HttpGet; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                // A new dictionary is built on every read, so a changed AccessToken is picked up
                // on the next read.
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return headers;
            }
        }

        public int MonthsBack { get; set; }
    }
}
