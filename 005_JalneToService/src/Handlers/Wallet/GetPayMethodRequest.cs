/*
 * Builds an authenticated GET that fetches one payment method by wallet id from the mobile
 * GetPayMethod endpoint. The id goes only in the query string, and the bearer header comes from
 * the current session on each read.
 */
using System.Collections.Generic;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class GetPayMethodRequest : UserAuthenticationServiceRequest
    {
        public override string Url
        {
            get
            {
                // WalletId is formatted into the query; an unset id is sent as walletId=0.
                return
                    $"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}/mobile/GetPayMethod?walletId={WalletId}";
            }
        }

        public override HttpServiceStack.Request.HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpMethod.Get; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "bearer " + AccessToken);
                return _headers;
            }
        }

        /// <summary>
        /// Read each time Url is built, so set it before the request is sent.
        /// </summary>
        public long WalletId { get; set; }
    }
}
