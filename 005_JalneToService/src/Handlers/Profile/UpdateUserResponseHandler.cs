/*
 * Maps a finished user-update call to an HttpRequestCallResult with an untyped Data payload. Only
 * a 200 with body bytes is parsed, as BaseResponse<object>. Success stores Data as an object, and
 * a reported failure copies the error with fallbacks. Any other outcome reports the inherited
 * transport error or the HTTP status.
 */
using HttpServiceStack.Executer;
using System;
using System.Linq;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class UpdateUserResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            // A non-200 status is never parsed, even when it has a body.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<object> jsonObject =
           Serializer.DeserializeObject<BaseResponse<object>>(_responseBytes.ToArray());
                if (!jsonObject.Success)
                {
                    // With Error null, the fallback is ErrorCode 200 plus the constant message.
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
                // No transport error was recorded, so the status is used. For example, a 403 gives
                // ErrorCode 403.
                result.ErrorDetails = "Error in processing request. Please try again!";
                result.ErrorCode = _statusCode;
            }
            else
            {
                // A recorded transport error passes through as it is.
                result.ErrorCode = _errorCode;
                result.ErrorDetails = _errorMessage;
            }
            result.ResponseFinishTime = DateTime.Now;
            result.RequestStartTime = _requestStartTime;
            return result;
        }
    }
}
