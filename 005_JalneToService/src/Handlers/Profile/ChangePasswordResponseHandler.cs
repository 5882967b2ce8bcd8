/*
 * Maps a finished change-password call to an HttpRequestCallResult with an untyped Data payload.
 * Unlike most handlers here, it parses any non-empty body without checking the HTTP status. A
 * server-reported failure becomes the error fields, and success stores Data as an object. Without
 * a body, the transport error or the status is reported.
 */
using System;
using System.Linq;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;
using HttpServiceStack.Executer;

namespace JalneTo.Service.Handlers.Profile
{
    public class ChangePasswordResponseHandler : DefaultResponseHandler
    {

        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            // There is no status check, so a 400 with a JSON body is still read for its error.
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<object> jsonObject =
           Serializer.DeserializeObject<BaseResponse<object>>(_responseBytes.ToArray());
                if (!jsonObject.Success)
                {
                    // A failure with Error null uses the HTTP status, for example 400, and the
                    // constant message.
                    result.ErrorCode = jsonObject.Error?.ErrorCode ?? _statusCode;
                    result.ErrorDetails = jsonObject.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    // Data is typed as object, so callers receive whatever the serializer produced
                    // for it.
                    result.Result = jsonObject.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // An empty body with no transport error reports the status with a fixed message.
                result.ErrorDetails = "Error in processing request. Please try again!";
                result.ErrorCode = _statusCode;
            }
            else
            {
                result.ErrorCode = _errorCode;
                result.ErrorDetails = _errorMessage;
            }
            result.ResponseFinishTime = DateTime.Now;
            result.RequestStartTime = _requestStartTime;
            return result;
        }
    }
}
