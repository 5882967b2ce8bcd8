/*
 * Converts the finished get-pay-method response into an HttpRequestCallResult. Any non-empty body
 * is parsed as a BaseResponse of PayMethodResponse, regardless of status. Success puts Data into
 * Result, and failure copies the server's error with fallbacks to the HTTP status and the retry
 * message. Without a body, the recorded transport error is used, or a generic message with the
 * status. Timing fields are stamped last.
 */
using System;
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class GetPayMethodResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult callResult = new HttpRequestCallResult();

            // No status check, unlike the add, update and delete handlers, so error bodies on
            // non-200 replies are parsed for their Error block.
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<PayMethodResponse> payload = Serializer.DeserializeObject<BaseResponse<PayMethodResponse>>(_responseBytes.ToArray());

                if (!payload.Success)
                {
                    // A missing Error object yields the HTTP status as the code.
                    callResult.ErrorCode = payload.Error?.ErrorCode ?? _statusCode;
                    callResult.ErrorDetails = payload.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    callResult.Result = payload.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // Only reached with an empty body and nothing recorded by the transport.
                callResult.ErrorDetails = "Error in processing request. Please try again!";
                callResult.ErrorCode = _statusCode;
            }
            else
            {
                callResult.ErrorCode = _errorCode;
                callResult.ErrorDetails = _errorMessage;
            }

            // Stamped on every path so durations can always be computed.
            callResult.ResponseFinishTime = DateTime.Now;
            callResult.RequestStartTime = _requestStartTime;

            return callResult;
        }
    }
}
