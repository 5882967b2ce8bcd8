/*
 * Turns the bytes collected by the DefaultResponseHandler base into an HttpRequestCallResult when
 * a change-email call finishes. Any non-empty body is parsed as a BaseResponse of object, whatever
 * the status code. On success, Data becomes Result; on failure, the server's error is copied. With
 * no body, the recorded transport error code and message are used, or a generic message with the
 * HTTP status if neither was recorded. Timing fields are stamped last on every path.
 */
using System;
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class ChangeEmailResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult callResult = new HttpRequestCallResult();

            // The status code is not checked here, so a non-200 reply that still carries a JSON
            // body is read for its Error block.
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                Models.BaseResponse<object> payload = Serializer.DeserializeObject<Models.BaseResponse<object>>(_responseBytes.ToArray());

                if (!payload.Success)
                {
                    // Each field falls back on its own: a missing Error object gives the HTTP
                    // status as the code and the shared retry message as the text.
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
                // Reached only with no body, no recorded message and a zero error code; for
                // example, an empty 500 reply gives ErrorCode 500 with this text.
                callResult.ErrorDetails = "Error in processing request. Please try again!";
                callResult.ErrorCode = _statusCode;
            }
            else
            {
                callResult.ErrorCode = _errorCode;
                callResult.ErrorDetails = _errorMessage;
            }

            // Local wall-clock finish time, paired with the start time held in _requestStartTime
            // so callers can measure the call's duration.
            callResult.ResponseFinishTime = DateTime.Now;
            callResult.RequestStartTime = _requestStartTime;

            return callResult;
        }
    }
}
