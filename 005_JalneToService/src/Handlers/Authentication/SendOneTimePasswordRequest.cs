/*
 * Describes the POST to customer/SendOneTimePassword. The request object itself is serialized to
 * JSON as the body, with the email and mobile number under the key names given by their
 * JsonProperty attributes.
 */
using System;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;
using Newtonsoft.Json;

namespace JalneTo.Service.Handlers.Authentication
{
    public class SendOneTimePasswordRequest : HttpRequest
    {

        private byte[] _body;

        
        public override string Url
        {
             get
             {
                return String.Format("{0}://{1}/{2}/{3}",   
                                           ServiceEndpoints.SCHEME,
                                           ServiceEndpoints.DOMAIN,                                           
                                           "customer",
                                           "SendOneTimePassword");}
        }

       

         public override byte[] Body
         {
             get
             {
                 // The body is built from this object on the first read and then reused, so Email
                 // and Mobile_Number must be set before anything reads Body.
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

         /// <summary>
         /// The JsonProperty names, not the C# property names, are the keys written into the JSON.
         /// </summary>
         [JsonProperty("email")]
         public string Email { get; set; }

         [JsonProperty("mobile_number")]
         public string Mobile_Number { get; set; }
    }
}
