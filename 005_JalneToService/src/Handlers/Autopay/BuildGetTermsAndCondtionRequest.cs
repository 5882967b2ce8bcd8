/*
 * Describes an authenticated POST to mobile/GetTermsAndConditions. The GetTermsAndCondtionRequest
 * model is serialized to indented JSON with UTC date handling. The request carries a bearer
 * Authorization header built from the inherited AccessToken.
 */
using System;
using System.Collections.Generic;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.AutoPay;

using Newtonsoft.Json;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class BuildGetTermsAndCondtionRequest : UserAuthenticationServiceRequest
    {
        private byte[] _body;

        public BuildGetTermsAndCondtionRequest()
        {
            // Starts with an empty model so callers can set its fields directly.
            TermsAndCondtionRequest = new GetTermsAndCondtionRequest();
        }

        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}",
                                           ServiceEndpoints.SCHEME,
                                           ServiceEndpoints.DOMAIN,
                                           "mobile",
                                           "GetTermsAndConditions");
            }
        }

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    // Json.NET's DateTimeZoneHandling.Utc writes any DateTime in the model as UTC.
                    // The bytes are cached, so changes to the model after the first Body read are
                    // not sent.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(TermsAndCondtionRequest, Formatting.Indented, new JsonSerializerSettings()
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

                // A fresh dictionary is built on every read, so a token replaced on the request is
                // picked up; a null AccessToken yields just 'bearer '.
                obj.Add("Authorization", "bearer " + AccessToken);

                return obj;
            }
        }

        public GetTermsAndCondtionRequest TermsAndCondtionRequest { get; set; }
    }
}
