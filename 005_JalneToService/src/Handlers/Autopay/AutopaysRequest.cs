/*
 * Builds the authenticated GET that lists the user's autopays and parses the reply into a list of
 * AutopayListing. The request overrides only the URL, the method and a bearer Authorization
 * header, so it defines no body or content type of its own. The handler takes the bytes, status
 * and errors gathered by DefaultResponseHandler, and its ResponseFinished converts them into the
 * call result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Models.AutoPay;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class AutopaysRequest : UserAuthenticationServiceRequest
    {

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, "mobile", "ListAutopays"); }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.GET; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // A fresh dictionary per read carries the AccessToken current at that time.
                dictionary.Add("Authorization", "bearer " + this.AccessToken);
                return dictionary;
            }
        }
    }

    public class AutopaysResponseHandler : Common.DefaultResponseHandler
    {
        /// <summary>
        /// Request finished, process the downloaded bytes, convert to<T>, set any errors we faced etc...
        /// </summary>
        /// <returns>HttpRequestCallResult with callback response</returns>
        public override HttpServiceStack.Executer.HttpRequestCallResult ResponseFinished()
        {
            HttpServiceStack.Executer.HttpRequestCallResult httpResult = new HttpServiceStack.Executer.HttpRequestCallResult();

            //Get response from inside _responseBytes
            if (this._statusCode == 200 && this._responseBytes != null && this._responseBytes.Count > 0)
            {
                // Parsing happens only for status 200 with a non-empty body. On success the Result
                // is the Data list exactly as deserialized.
                var response = Serializer.DeserializeObject<BaseResponse<List<AutopayListing>>>(_responseBytes.ToArray());
                // A failed reply without Error reports the generic error with the status code.
                if (!response.Success)
                {
                    httpResult.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    httpResult.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    httpResult.Result = response.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(this._errorMessage) && this._errorCode == 0)
            {
                // Used when there is no body or the status is not 200 and no transport error
                // exists, e.g. status 403 yields ErrorCode 403 and this text.
                httpResult.ErrorDetails = "Error in processing request. Please try again!";
                httpResult.ErrorCode = this._statusCode;
            }
            else
            {
                // A transport failure recorded via ProcessError is reported in place of the status
                // code.
                httpResult.ErrorCode = this._errorCode;
                httpResult.ErrorDetails = this._errorMessage;
            }

            httpResult.ResponseFinishTime = DateTime.Now;
            // This start time comes from the DefaultResponseHandler constructor.
            httpResult.RequestStartTime = this._requestStartTime;


            return httpResult;
        }
    }
}
