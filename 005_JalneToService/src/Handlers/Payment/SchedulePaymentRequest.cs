/*
 * Posts a SchedulePayment model as authenticated JSON to the schedule-payment resource. The
 * constructor prepares an empty SchedulePayment. Body serializes it to UTF-8 on first read and
 * caches the bytes, which fixes the payload from that moment on. CustomHeaders adds the bearer
 * Authorization header built from AccessToken.
 */
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Text;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.Payment;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Payment
{
    public class SchedulePaymentRequest:UserAuthenticationServiceRequest
    {
        /// <summary>
        /// Holds the cached body. Once set, changes to SchedulePayment are not sent.
        /// </summary>
        private byte[] _body;

        public SchedulePaymentRequest()
        {
            // Keeps SchedulePayment non-null so its fields can be set directly.
            SchedulePayment = new SchedulePayment();
        }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, ServiceEndpoints.RESOURCE_MOBILE, ServiceEndpoints.RESOURCE_SCHEDULE_PAYMENT); }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // The serializer runs only when the cache is still empty.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject<SchedulePayment>(SchedulePayment));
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
                Dictionary<string, string> customheaders = new Dictionary<string, string>();
                // The value is the BEARER constant, a space and AccessToken, in a new dictionary
                // per read.
                customheaders.Add(ServiceConstants.AUTHORIZATION, ServiceConstants.BEARER + " " + AccessToken);
                return customheaders;
            }
        }

        public SchedulePayment SchedulePayment { get; set; }

    }
}
