/*
 * Converts the finished pay-methods-by-account response into an HttpRequestCallResult. Any
 * non-empty body, regardless of status, is parsed as a BaseResponse of PaymentMethods. Success
 * stores Data as Result, and failure copies the server's error with fallbacks to the HTTP status
 * and the retry message. An empty body reports the recorded transport error or a generic message.
 * Timing fields are stamped on every path.
 */
using System;
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class PayMethodsByAccountResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult callResult = new HttpRequestCallResult();

            // No status check here, so a non-200 reply with a body is judged by its Success flag.
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                // Uses the same PaymentMethods shape as the full list handler, so callers can
                // treat both results alike.
                BaseResponse<PaymentMethods> payload = Serializer.DeserializeObject<BaseResponse<PaymentMethods>>(_responseBytes.ToArray());

                if (!payload.Success)
                {
                    // A payload that fails without an Error object still reports the HTTP status
                    // and the shared retry text.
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
                // Only reached with an empty body and no recorded transport error; the HTTP status
                // becomes the code.
                callResult.ErrorDetails = "Error in processing request. Please try again!";
                callResult.ErrorCode = _statusCode;
            }
            else
            {
                callResult.ErrorCode = _errorCode;
                callResult.ErrorDetails = _errorMessage;
            }

            callResult.ResponseFinishTime = DateTime.Now;
            callResult.RequestStartTime = _requestStartTime;

            return callResult;
        }
    }
}
