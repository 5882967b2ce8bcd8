/*
 * Describes an authenticated PUT to schedulePayment/Delete. The pending payment is named by its
 * confirmation number in the query string. The request sends an empty JSON body with a bearer
 * Authorization header.
 */
using System;
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using Newtonsoft.Json;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class DeletePendingPaymentRequest : UserAuthenticationServiceRequest
    {
        /// <summary>
        /// An empty array rather than null, so the PUT goes out with a zero-length body.
        /// </summary>
        private byte[] _body = new byte[0];

        public DeletePendingPaymentRequest(string confirmation_number)
        {
            this.confirmation_number = confirmation_number;
        }

        /// <summary>
        /// Set only through the constructor. It is placed into the URL as passed, without URL
        /// encoding, so the value is expected to be query-safe already.
        /// </summary>
        private string confirmation_number { get; set; }

        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}?{4}={5}",
                                     ServiceEndpoints.SCHEME,
                                     ServiceEndpoints.DOMAIN,
                                     "schedulePayment",
                                     "Delete",
                                     "confirmation_number",
                                     confirmation_number
                    );
            }
        }

        public override byte[] Body
        {
            get { return _body; }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpMethod.Put; }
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

                // Rebuilt on each read from the inherited AccessToken.
                obj.Add("Authorization", "bearer " + AccessToken);

                return obj;
            }
        }
    }
}
