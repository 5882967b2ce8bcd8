/*
 * Turns the finished HTTP exchange for the send-one-time-password call into an
 * HttpRequestCallResult. It uses the status, body bytes, error and start time gathered by the
 * DefaultResponseHandler base. A body is parsed only when the status is 200, and the parsed
 * envelope's Success flag then picks between the server's error details and the returned Data.
 */
using System;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using HttpServiceStack.Executer;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Authentication
{
    public class SendOneTimePasswordResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            var result = new HttpRequestCallResult();

            // A non-200 reply skips parsing even if it carries a JSON body, and falls to the
            // transport-error branch below.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<object>>(_responseBytes.ToArray());

                if (!response.Success)
                {
                    result.ErrorCode = response.Error?.ErrorCode ?? _statusCode;

                    result.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;

                }
                else
                {
                    result.Result = response.Data;
                    result.ErrorCode = 200;
                    // ErrorDetails stays null if the server reports success with null Data.
                    result.ErrorDetails = response.Data?.ToString();
                }
            }
            else
            {
                // With no recorded transport error, the HTTP status becomes the code. For example,
                // a 200 with an empty body yields code 200 with the generic retry message.
                if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
                {
                    result.ErrorDetails = "Error in processing request. Please try again!";
                    result.ErrorCode = _statusCode;
                }
                else
                {
                    result.ErrorCode = _errorCode;
                    result.ErrorDetails = _errorMessage;
                }
            }

            result.ResponseFinishTime = DateTime.Now;

            result.RequestStartTime = _requestStartTime;

            return result;
        }

     
    }
}
