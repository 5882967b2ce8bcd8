/*
 * Builds the enable-autopay call result from the status, body and error state held by
 * DefaultResponseHandler. A non-empty body is parsed as a BaseResponse of object regardless of
 * HTTP status. Its Success flag then picks between Data and the server's error.
 */
using System;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using HttpServiceStack.Executer;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class EnableAutopayResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {

            var result = new HttpRequestCallResult();

            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<object>>(_responseBytes.ToArray());

                if (response.Success)
                {
                    result.Result = response.Data;
                }
                else
                {
                    result.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    result.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
            }
            else
            {
                // Reached only when no body arrived. A recorded transport error is passed through
                // unchanged; otherwise the HTTP status becomes the code with the generic message,
                // so an empty 500 gives ErrorCode 500.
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
