/*
 * Describes the POST to customer/UpdatePassword. The request object itself becomes the JSON body,
 * carrying the email, mobile number and new password under the keys named in their JsonProperty
 * attributes.
 */
using System;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;
using Newtonsoft.Json;

namespace JalneTo.Service.Handlers.Authentication
{
    public class UpdatePasswordRequest : HttpRequest
    {
        private byte[] _body;


        public override string Url
        {
             get
             {
                // The path is fixed as customer/UpdatePassword after the shared scheme and domain;
                // there is no query string, and all data goes in the body.
                return String.Format("{0}://{1}/{2}/{3}",   
                                    ServiceEndpoints.SCHEME,
                                    ServiceEndpoints.DOMAIN,
                                    "customer",
                                    "UpdatePassword");}
        }

       

         public override byte[] Body
         {
             get
             {
                 // Serialized from this object on the first read and cached, so all three
                 // properties must be set before Body is read; later edits are not sent.
                 if (_body == null)
                 {
                     _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(this));
                 }
                 return _body;
             }
         }

         
         public override HttpMethod HttpMethodType
         {
             get { return HttpMethod.Post; }
         }

         public override string ContentType
         {
             get
             {
                 return "application/json";
             }
         }


         [JsonProperty("email")]
         public string Email { get; set; }

        [JsonProperty("mobile_number")]
        public string Mobile_Number { get; set; }

        [JsonProperty("new_password")]
        public string NewPassword { get; set; }
    }
}
