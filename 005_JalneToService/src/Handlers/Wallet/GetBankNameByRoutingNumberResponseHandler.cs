/*
 * Converts the finished bank-name lookup into an HttpRequestCallResult. A 200 reply with a body is
 * parsed as a BaseResponse of GetBankNameByRoutingNumberResponse. Success stores Data as Result,
 * and failure copies the server's error, falling back to the HTTP status and the shared retry
 * message. Other replies report the recorded transport error, or a generic message with the status
 * when nothing was recorded. Timing fields are filled on every path.
 */
using System;
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Wallet
{
    public class GetBankNameByRoutingNumberResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult callResult = new HttpRequestCallResult();

            // Both a 200 status and a non-empty body are required before parsing; an empty 200
            // falls to the transport-error branches.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<GetBankNameByRoutingNumberResponse> payload = Serializer.DeserializeObject<BaseResponse<GetBankNameByRoutingNumberResponse>>(_responseBytes.ToArray());

                if (!payload.Success)
                {
                    // Code and text fall back independently, so a server error with a message but
                    // no code reports that message with the HTTP status.
                    callResult.ErrorCode = payload.Error?.ErrorCode ?? _statusCode;
                    callResult.ErrorDetails = payload.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    // Result is the deserialized response model, typed as object for the caller to
                    // cast.
                    callResult.Result = payload.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // For example, an empty 200 reply with nothing recorded yields ErrorCode 200 and
                // this text.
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
