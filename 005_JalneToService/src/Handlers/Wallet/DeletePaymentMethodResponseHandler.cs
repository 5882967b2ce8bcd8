/*
 * Converts the finished delete-payment-method response into an HttpRequestCallResult. Only a 200
 * reply with a body is parsed, as a BaseResponse whose Data is a nullable long. Success puts that
 * value into Result, and failure copies the server's error with fallbacks. Replies that are not
 * parsed report the recorded transport error or a generic message with the HTTP status. Start and
 * finish times are stamped before returning.
 */
using System;
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class DeletePaymentMethodResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult callResult = new HttpRequestCallResult();

            // Any status other than 200 skips parsing even when a body is present, so server error
            // details in such a body are not read.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                // Data is read as a nullable long, so a null or absent data value leaves Result
                // null even on success.
                Models.BaseResponse<Nullable<long>> payload = Serializer.DeserializeObject<Models.BaseResponse<Nullable<long>>>(_responseBytes.ToArray());

                if (!payload.Success)
                {
                    callResult.ErrorCode = payload.Error?.ErrorCode ?? _statusCode;
                    callResult.ErrorDetails = payload.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    // Result holds the boxed long, or null, for the caller to cast.
                    callResult.Result = payload.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // No parsed reply and nothing recorded: the HTTP status, such as 404, becomes the
                // code alongside this generic text.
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
