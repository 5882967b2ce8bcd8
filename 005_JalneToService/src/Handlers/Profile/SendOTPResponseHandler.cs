/*
 * Turns a finished send-OTP call into an HttpRequestCallResult. Only a 200 with body bytes is
 * parsed, as BaseResponse<GenerateVerificationCodeResponse>. On success, Data goes to Result. On a
 * server-reported failure, the error code and message are copied, with fallbacks to the HTTP
 * status and a constant message. Without a parsed body, the inherited transport error or the
 * status is used.
 */
using HttpServiceStack.Executer;
using System;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Authentication;
using JalneTo.Service.Models.Profile;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class SendOTPResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            // A non-200 status or an empty body skips parsing.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<GenerateVerificationCodeResponse> jsonObject =
        Serializer.DeserializeObject<BaseResponse<GenerateVerificationCodeResponse>>(_responseBytes.ToArray());
                if (!jsonObject.Success)
                {
                    // With Success false and no Error, the result is ErrorCode 200 and the generic
                    // constant message.
                    result.ErrorCode = jsonObject.Error?.ErrorCode ?? _statusCode;
                    result.ErrorDetails = jsonObject.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    result.Result = jsonObject.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // No transport error was recorded, so the status is reported. For example, a 429
                // gives ErrorCode 429.
                result.ErrorDetails = "Error in processing request. Please try again!";
                result.ErrorCode = _statusCode;
            }
            else
            {
                // A recorded transport error passes through unchanged.
                result.ErrorCode = _errorCode;
                result.ErrorDetails = _errorMessage;
            }
            result.ResponseFinishTime = DateTime.Now;
            result.RequestStartTime = _requestStartTime;
            return result;
        }
    }
}
