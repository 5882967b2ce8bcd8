/*
 * Describes the POST to customer/VerifyOneTimePassword, which sends the email, mobile number and
 * the code the user entered. The request object itself is serialized as the JSON body.
 */
using System;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;
using Newtonsoft.Json;

namespace JalneTo.Service.Handlers.Authentication
{
    public class VerifyOneTimePasswordRequest : HttpRequest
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
                                     "VerifyOneTimePassword");}
        }

       

         public override byte[] Body
         {
             get
             {
                 // Built once from this object and cached, so OneTimePassword and the contact
                 // fields must be filled before the first Body read.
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

         /// <summary>
         /// The entered code travels under the key one_time_password, and is held as a string, so
         /// leading zeros are kept.
         /// </summary>
         [JsonProperty("one_time_password")]
         public string OneTimePassword { get; set; }
    }
}
