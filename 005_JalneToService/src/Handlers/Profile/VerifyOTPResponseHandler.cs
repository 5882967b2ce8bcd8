using HttpServiceStack.Executer;
using System;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Profile;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    /// <summary>
    /// Maps a finished OTP-verification call to an HttpRequestCallResult. Only a 200 with body
    /// bytes is parsed, as BaseResponse&lt;VerifyMobileNumberResponse&gt;. On success, Data goes to
    /// Result. A reported failure copies the error, falling back to the status and a constant
    /// message. Otherwise the inherited transport error or the status is used. Both timing fields
    /// are always set.
    /// </summary>
    public class VerifyOTPResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            // Non-200 responses are never parsed, whatever their body.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<VerifyMobileNumberResponse> jsonObject =
        Serializer.DeserializeObject<BaseResponse<VerifyMobileNumberResponse>>(_responseBytes.ToArray());
                if (!jsonObject.Success)
                {
                    // With Success false and Error null, the result is ErrorCode 200 plus the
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
                // No transport error was recorded, so the status is reported. For example, a 400
                // gives ErrorCode 400.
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
