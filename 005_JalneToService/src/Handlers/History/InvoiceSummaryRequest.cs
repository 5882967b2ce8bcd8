/*
 * Builds the authenticated request for a single receipt, putting the XTransId value into the query
 * string of the mobile Receipt path and sending a bearer Authorization header.
 */
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;


namespace JalneTo.Service.Handlers.History
{
    public class InvoiceSummaryRequest : UserAuthenticationServiceRequest
    {
        public override string Url
        {
            get
            {
                // The id is written as an unpadded number; for example, XTransId 42 gives
                // ".../mobile/Receipt?xtransId=42".
                return string.Format("{0}://{1}/{2}/{3}?{4}={5}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, "mobile", "Receipt",
                    "xtransId", XTransId);
            }
        }

        /// <summary>
        /// This defaults to 0 when unset, and 0 is then sent as the id.
        /// </summary>
        public long XTransId { get; set; }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.HttpGet; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // The header is rebuilt on every read, so it uses the current AccessToken.
                dictionary.Add("Authorization", "bearer " + this.AccessToken);
                return dictionary;
            }
        }
    }
}
