/*
 * Converts the reply to a create-user call into an HttpRequestCallResult. Its Result is a nullable
 * 64-bit number taken from the server's Data field; otherwise it carries an error code and
 * message.
 */
using System;
using System.Linq;
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Authentication
{
    public class CreateUserResponseHandler : DefaultResponseHandler
    {
        #region Public Methods

        public override HttpRequestCallResult ResponseFinished()
        {
            var resp = new HttpRequestCallResult();

            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                // Data is read as a nullable long, so on success Result may still be null.
                var response = Serializer.DeserializeObject<BaseResponse<Int64?>>(_responseBytes.ToArray());
                if (!response.Success)
                {
                    // A null Error falls back to the HTTP status (200 on this path) and the
                    // generic message from ServiceConstants.
                    resp.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    resp.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    resp.Result = response.Data;
                }
            }
            else if (String.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // Covers a non-200 status, or a 200 with no body, when no transport error was
                // recorded.
                resp.ErrorDetails = "Error in processing request. Please try again!";
                resp.ErrorCode = _statusCode;
            }
            else
            {
                resp.ErrorCode = _errorCode;
                resp.ErrorDetails = _errorMessage;
            }

            resp.ResponseFinishTime = DateTime.Now;
            resp.RequestStartTime = _requestStartTime;
            return resp;
        }

        #endregion
    }
}
