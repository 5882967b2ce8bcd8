/*
 * Describes an authenticated POST to schedulePayment/Edit. The JSON body is the EditPendingPayment
 * passed to the constructor. The request carries a bearer Authorization header from the inherited
 * AccessToken.
 */
using System;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models.AutoPay;
using JalneTo.Service.Utility;
using HttpServiceStack.Request;
using System.Text;

namespace JalneTo.Service.Handlers.Autopay
{
    public class EditPendingPaymentRequest : UserAuthenticationServiceRequest
    {
        public EditPendingPayment EditPendingPayment { get; set; }
        
        public EditPendingPaymentRequest(EditPendingPayment _EditPendingPayment)
        {
            // No null check is made; the object is stored as given and serialized later, on the
            // first Body read.
            EditPendingPayment = _EditPendingPayment;
        }

        public override string Url
        {
            get
            {
                return String.Format("{0}://{1}/{2}/{3}",
                                     ServiceEndpoints.SCHEME,
                                     ServiceEndpoints.DOMAIN,
                                     "schedulePayment",
                                     "Edit");
            }
        }

        /// <summary>
        /// Caches the encoded body; once it is built, changes to EditPendingPayment are not
        /// reflected in what is sent.
        /// </summary>
        private byte[] _body;

        public override byte[] Body
        {
            get
            {
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(EditPendingPayment));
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

                // Built fresh on every read, so the header uses the current AccessToken.
                obj.Add("Authorization", "bearer " + AccessToken);

                return obj;
            }
        }
    }
}
