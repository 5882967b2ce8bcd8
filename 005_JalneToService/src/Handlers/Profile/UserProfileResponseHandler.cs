/*
 * Turns a finished profile call into an HttpRequestCallResult holding a User. Only a 200 with a
 * non-empty body is parsed, as BaseResponse<User>. On success, Result holds that User. A reported
 * failure copies the error code and message, with fallbacks to the status and a constant message.
 * Without a parsed body, the inherited transport error or the status is reported.
 */
using HttpServiceStack.Executer;
using System;
using System.Linq;
using JalneTo.Service.Models.Authentication;
using JalneTo.Service.Models;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Profile
{
    public class UserProfileResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            // Any other status, or an empty body, bypasses parsing.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<User> jsonObject =
        Serializer.DeserializeObject<BaseResponse<User>>(_responseBytes.ToArray());
                if (!jsonObject.Success)
                {
                    // A failure without Error gives ErrorCode 200 and the generic constant
                    // message.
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
                // No transport error was recorded, so the status is reported. For example, a 401
                // gives ErrorCode 401.
                result.ErrorDetails = "Error in processing request. Please try again!";
                result.ErrorCode = _statusCode;
            }
            else
            {
                // A recorded transport error is copied as it is.
                result.ErrorCode = _errorCode;
                result.ErrorDetails = _errorMessage;
            }
            result.ResponseFinishTime = DateTime.Now;
            result.RequestStartTime = _requestStartTime;
            return result;
        }
    }
}
