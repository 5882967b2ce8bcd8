/*
 * Describes an authenticated POST to mobile/RescheduleAutopay whose body is the RescheduleAutopay
 * model. On the first Body read, NewDate is shifted by the machine's current UTC offset. The model
 * is then serialized to indented JSON with UTC date handling, and the bytes are cached.
 */
using System;
using System.Collections.Generic;
using System.Text;

using JalneTo.Service.Utility;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.AutoPay;

using Newtonsoft.Json;

namespace JalneTo.Service.Handlers.Autopay
{
    public class RescheduleAutopayRequest : UserAuthenticationServiceRequest
    {
        private byte[] _body;

        public RescheduleAutopayRequest()
        {
            RescheduleAutopay = new RescheduleAutopay();
        }

        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}",
                                           ServiceEndpoints.SCHEME,
                                           ServiceEndpoints.DOMAIN,
                                           "mobile",
                                           "RescheduleAutopay");
            }
        }

        public override byte[] Body
        {
            get
            {
                // This guard also limits the shift to a single application: later Body reads
                // return the cached bytes instead of moving NewDate again. The model itself is
                // changed, so NewDate read afterwards includes the shift.
                if (_body == null)   
                {
                    //add local time offset
                    var offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
                    // Hours and Minutes carry the offset's sign, so at +05:30 a NewDate of 10:00
                    // becomes 15:30, and at -03:30 it becomes 06:30. The offset is taken for the
                    // current moment, not for NewDate.
                    RescheduleAutopay.NewDate = RescheduleAutopay.NewDate.AddHours(offset.Hours);
                    RescheduleAutopay.NewDate = RescheduleAutopay.NewDate.AddMinutes(offset.Minutes);
                    
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(RescheduleAutopay, Formatting.Indented, new JsonSerializerSettings()
                            {
                                DateTimeZoneHandling = DateTimeZoneHandling.Utc
                            }));
                }
                return _body;
            }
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

        public RescheduleAutopay RescheduleAutopay { get; set; }
    }
}
