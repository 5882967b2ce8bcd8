/*
 * Turns a finished biller-search response into an HttpRequestCallResult whose Result is the
 * decoded list of Entity objects, or whose error fields explain the failure. It relies on the
 * status code, body bytes, transport error fields and start time stored by DefaultResponseHandler.
 */
using HttpServiceStack.Executer;
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class SearchBillerResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            var httpRequestCallResult = new HttpRequestCallResult();
            // The body is decoded only for status 200 with a non-empty body; a 404 with a JSON
            // error body, for example, is not decoded and reports the generic message with code
            // 404 unless a transport error was recorded.
            if(_statusCode == Convert.ToInt32(HttpStatusCode.OK) && _responseBytes != null && _responseBytes.Count > 0)
            {                
                var response = Serializer.DeserializeObject<BaseResponse<List<Entity>>>(_responseBytes.ToArray());
                if (response.Success)
                {
                    httpRequestCallResult.Result = response.Data;
                }
                else
                {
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

            // Timestamps are set on every path.
            httpRequestCallResult.ResponseFinishTime = DateTime.Now;
            httpRequestCallResult.RequestStartTime = _requestStartTime;
            return httpRequestCallResult;
        }
    }
}
