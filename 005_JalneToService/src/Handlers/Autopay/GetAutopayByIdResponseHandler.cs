/*
 * Builds the get-autopay call result from DefaultResponseHandler's gathered state. A non-empty
 * body is parsed as a BaseResponse of GetAutoPayResponse, and its Data becomes Result on success;
 * the HTTP status is not checked before parsing. Without a body, the recorded transport error, or
 * the HTTP status with a generic message, describes the failure.
 */
using System;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.AutoPay;
using HttpServiceStack.Executer;

using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class GetAutopayByIdResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            var result = new HttpRequestCallResult();

            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<GetAutoPayResponse>>(_responseBytes.ToArray());

                if (!response.Success)
                {
                    result.ErrorCode = response.Error?.ErrorCode ?? _statusCode;

                    // The server's message wins; the shared retry constant is used only when the
                    // envelope carries no Error or a null Message.
                    result.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;

                }
                else
                {
                    result.Result = response.Data;
                }
            }
            else
            {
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
