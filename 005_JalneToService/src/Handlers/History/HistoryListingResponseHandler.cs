/*
 * Turns a history listing reply into a call result holding a list of History items. It inherits
 * from DefaultResponseHandler the buffering of body bytes, the stored status and any transport
 * error, and replaces only ResponseFinished. Any received body is parsed whatever its status code,
 * and a failed BaseResponse is mapped to an error code and message.
 */
using System;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.History;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.History
{
    public class HistoryListingResponseHandler : DefaultResponseHandler
    {
        /// <summary>
        /// Request finished, process the downloaded bytes, convert to<T>, set any errors we faced etc...
        /// </summary>
        /// <returns>HttpRequestCallResult with callback response</returns>
        public override HttpServiceStack.Executer.HttpRequestCallResult ResponseFinished()
        {
            HttpServiceStack.Executer.HttpRequestCallResult httpResult = new HttpServiceStack.Executer.HttpRequestCallResult();

            //Get response from inside _responseBytes
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<List<JalneTo.Service.Models.History.History>>>(_responseBytes.ToArray());
                // A failed reply without Error reports the generic error with the status code.
                if (!response.Success)
                {
                    httpResult.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    httpResult.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    // On success the Result is the deserialized list, exactly as Data holds it.
                    httpResult.Result = response.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // This runs only when no body arrived and no transport error was recorded. The
                // status code, for example 404, becomes the ErrorCode.
                httpResult.ErrorDetails = "Error in processing request. Please try again!";
                httpResult.ErrorCode = _statusCode;
            }
            else
            {
                // These fields hold the values recorded by ProcessError in the base handler.
                httpResult.ErrorCode = _errorCode;
                httpResult.ErrorDetails = _errorMessage;
            }

            httpResult.ResponseFinishTime = DateTime.Now;
            // This comes from the DefaultResponseHandler constructor, so it marks when the handler
            // was created.
            httpResult.RequestStartTime = _requestStartTime;


            return httpResult;
        }
    }
}
