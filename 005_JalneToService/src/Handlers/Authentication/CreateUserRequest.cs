/*
 * Describes the POST call that creates a customer account. The URL is the shared scheme and domain
 * plus the fixed path customer/Create. The body is the User held in CustomerRequest, serialized to
 * JSON and encoded as UTF-8.
 */
using System;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Models.Authentication;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Authentication
{
    public class CreateUserRequest : HttpRequest
   {
       private byte[] _body;

       public CreateUserRequest()
       {
           // Starts with an empty User so callers can fill its fields without a null check.
           CustomerRequest = new User();
       }

        public override string Url
        {
            get
            {
                return       String.Format("{0}://{1}/{2}/{3}",
                                             ServiceEndpoints.SCHEME,
                                             ServiceEndpoints.DOMAIN,
                                             "customer",
                                             "Create");
            }
        }

        public override byte[] Body
        {
            get
            {
                // The bytes are cached here, so changes made to CustomerRequest after the first
                // Body read are not sent; set every field before anything reads Body.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(CustomerRequest));
                }
                return _body;
            }
        }

        public override HttpMethod HttpMethodType
        {
            get { return HttpMethod.POST; }
        }

        public override string ContentType
        {
            get
            {
                return "application/json";
            }
        }

        public User CustomerRequest { get; set; }
    }
}
