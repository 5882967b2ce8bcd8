/*
 * Maps a finished terms-and-conditions call to an HttpRequestCallResult carrying a
 * Terms_And_Conditions payload. Any non-empty body is parsed whatever the HTTP status. Success
 * sets Result, and a reported failure sets the error fields, falling back to the status and a
 * constant message. With no body, the inherited transport error or the status is reported. Timing
 * is stamped on every path.
 */
using System;
using System.Linq;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Authentication;
using JalneTo.Service.Utility;
using HttpServiceStack.Executer;

namespace JalneTo.Service.Handlers.Profile
{
    public class TermsAndConditionsResponseHandlers : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            // Only the presence of bytes gates parsing; the status is not checked.
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<Terms_And_Conditions> jsonObject =
                    Serializer.DeserializeObject<BaseResponse<Terms_And_Conditions>>
                    (_responseBytes.ToArray());
                if (!jsonObject.Success)
                {
                    // A failure without an Error object reports the HTTP status, for example 500,
                    // with the constant message.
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
                // An empty body with no transport error surfaces the status with a fixed message.
                result.ErrorDetails = "Error in processing request. Please try again!";
                result.ErrorCode = _statusCode;
            }
            else
            {
                // Otherwise the transport code and message are copied.
                result.ErrorCode = _errorCode;
                result.ErrorDetails = _errorMessage;
            }
            result.ResponseFinishTime = DateTime.Now;
            result.RequestStartTime = _requestStartTime;
            return result;
        }
    }
}
