/*
 * Builds the call result for an account removal. A non-empty body is decoded as a BaseResponse of
 * object, and its Data is passed on as is when Success is set.
 */
using HttpServiceStack.Executer;
using System;
using System.Linq;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class RemoveAccountReponseHandler: DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            var httpRequestCallResult = new HttpRequestCallResult();
            // Because the status is not checked, an error body that can be decoded is reported
            // through the server's own Error fields, whatever the HTTP status.
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<object>>(_responseBytes.ToArray());
                if (response.Success)
                {
                    httpRequestCallResult.Result = response.Data;
                }
                else
                {
                    // A missing Error falls back to the status code and the shared retry message.
                    httpRequestCallResult.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    httpRequestCallResult.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
                {
                    httpRequestCallResult.ErrorDetails = "Error in processing request. Please try again!";
                    httpRequestCallResult.ErrorCode = _statusCode;
                }
                else
                {
                    httpRequestCallResult.ErrorCode = _errorCode;
                    httpRequestCallResult.ErrorDetails = _errorMessage;
                }
            }

            // Timing is stamped on every path, success or failure, so the duration can be measured
            // from RequestStartTime to ResponseFinishTime.
            httpRequestCallResult.ResponseFinishTime = DateTime.Now;
            httpRequestCallResult.RequestStartTime = _requestStartTime;
            return httpRequestCallResult;
        }
    }
}
