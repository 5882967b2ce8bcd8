/*
 * Turns a finished HTTP response into an HttpRequestCallResult that carries either the decoded
 * account-location data or an error code and message. It reads the status code, the collected
 * response bytes, the transport error fields and the start time kept by DefaultResponseHandler, so
 * those must be filled in before ResponseFinished is called.
 */
using HttpServiceStack.Executer;
using System;
using System.Linq;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class LocateAccountResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            var httpRequestCallResult = new HttpRequestCallResult();
            // Only a 200 with a non-empty body is decoded; any other status, or a 200 with no
            // bytes, goes to the error branch below.
            if(_statusCode == Convert.ToInt32(HttpStatusCode.OK) && _responseBytes != null && _responseBytes.Count > 0)
            {                
                var response = Serializer.DeserializeObject<BaseResponse<LocateAccount>>(_responseBytes.ToArray());
                if(response.Success)
                {
                    httpRequestCallResult.Result = response.Data;
                }
                else
                {
                    // If the server reports failure without an error object, the HTTP status code
                    // is used instead.
                    httpRequestCallResult.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    httpRequestCallResult.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
                {
                    httpRequestCallResult.ErrorDetails = "Error in processing request. Please try again!";
                    httpRequestCallResult.ErrorCode = _statusCode;
                }
                else
                {
                    httpRequestCallResult.ErrorCode = _errorCode;
                    httpRequestCallResult.ErrorDetails = _errorMessage;
                }
            }

            httpRequestCallResult.ResponseFinishTime = DateTime.Now;
            httpRequestCallResult.RequestStartTime = _requestStartTime;
            return httpRequestCallResult;
        }
    }
}
