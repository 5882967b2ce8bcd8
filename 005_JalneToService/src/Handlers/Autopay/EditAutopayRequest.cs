/*
 * Describes an authenticated POST to mobile/EditAutopay. The JSON body is the Autopay model held
 * in EditAutopay, encoded as UTF-8. A bearer Authorization header is built from the inherited
 * AccessToken.
 */
using System;
using System.Collections.Generic;
using System.Text;

using JalneTo.Service.Utility;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.AutoPay;

namespace JalneTo.Service.Handlers.Autopay
{
    public class EditAutopayRequest : UserAuthenticationServiceRequest
    {
        private byte[] _body;

        public EditAutopayRequest()
        {
            // The fully qualified name is needed here. Inside this namespace, the bare name
            // Autopay resolves to the namespace JalneTo.Service.Handlers.Autopay, not the model
            // type.
            EditAutopay = new JalneTo.Service.Models.AutoPay.Autopay();
        }

        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}",
                                           ServiceEndpoints.SCHEME,
                                           ServiceEndpoints.DOMAIN,
                                           "mobile",
                                           "EditAutopay");
            }
        }

        public override byte[] Body
        {
            get
            {
                // Serialized with default settings on the first read and then cached. No UTC date
                // handling or local-offset shift is applied, and later edits to EditAutopay are
                // not sent.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(EditAutopay));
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

        public JalneTo.Service.Models.AutoPay.Autopay EditAutopay { get; set; }
    }
}
