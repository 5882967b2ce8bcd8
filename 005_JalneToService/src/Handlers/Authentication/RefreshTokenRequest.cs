/*
 * Describes a GET call on customer/RefreshToken that asks the service to renew a session. The
 * current token and refresh token travel as query parameters, and the class supplies no body of
 * its own.
 */
using System;
using HttpServiceStack.Request;
using System.Net;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Authentication
{
    public class RefreshTokenRequest : HttpRequest
    {
         public override string Url
         {
             get
             {
                 // Both values are URL-encoded before they are inserted, so a token containing
                 // '+', '/' or '=' reaches the server intact; for example, '/' travels as %2F.
                 return String.Format("{0}://{1}/{2}/{3}?{4}={5}&{6}={7}",
                                               ServiceEndpoints.SCHEME,
                                               ServiceEndpoints.DOMAIN,
                                               "customer",
                                               "RefreshToken",
                                               "token",
                                               WebUtility.UrlEncode(Token),
                                               "refreshToken",
                                               WebUtility.UrlEncode(RefreshToken)
                    );
             }
         }

        public override HttpMethod HttpMethodType
        {
             get { return HttpMethod.Get; }
         }

         
        public string Token { get; set; }

        public string RefreshToken { get; set; }

        public string Email { get; set; }
    }
}
