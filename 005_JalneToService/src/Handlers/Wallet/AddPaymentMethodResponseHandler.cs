/*
 * Converts the finished add-payment-method response into an HttpRequestCallResult. A 200 reply
 * with a body is parsed as a BaseResponse of AddPaymentMethodResponse; on success its Data becomes
 * Result, and on failure the server's error code and message are copied. Every other reply goes
 * through the transport-error branches, which use the recorded error or a generic message with the
 * HTTP status. Start and finish times are set on every path before returning.
 */
using System;
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class AddPaymentMethodResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult callResult = new HttpRequestCallResult();

            // Only a 200 reply with a non-empty body is parsed; for example, a 400 with a JSON
            // error body falls to the branches below and reports 400 with the generic text when
            // nothing else was recorded.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<AddPaymentMethodResponse> payload = Serializer.DeserializeObject<BaseResponse<AddPaymentMethodResponse>>(_responseBytes.ToArray());

                if (!payload.Success)
                {
                    // A Success false payload without an Error object still yields a code (the
                    // HTTP status) and the shared retry message.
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
                // Used when there is no parsable reply and neither a message nor a nonzero code
                // was recorded; the HTTP status becomes the code.
                callResult.ErrorDetails = "Error in processing request. Please try again!";
                callResult.ErrorCode = _statusCode;
            }
            else
            {
                callResult.ErrorCode = _errorCode;
                callResult.ErrorDetails = _errorMessage;
            }

            // Timing is set on all three paths, so callers can rely on both fields being filled.
            callResult.ResponseFinishTime = DateTime.Now;
            callResult.RequestStartTime = _requestStartTime;

            return callResult;
        }
    }
}
