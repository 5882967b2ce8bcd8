/*
 * Turns the login reply into an HttpRequestCallResult. A non-empty 200 body is deserialized as a
 * BaseResponse of Session, and on success its Data becomes Result.
 */
using HttpServiceStack.Executer;
using System;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Authentication;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Authentication
{
    public class LoginResponseHandler : DefaultResponseHandler
    {
        #region Public Methods

        public override HttpRequestCallResult ResponseFinished()
        {
            var resp = new HttpRequestCallResult();

            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<Session>>(_responseBytes.ToArray());
                // A 200 reply with Success false still counts as a failure. The server's error
                // code and message are used, or the status and a generic message when Error is
                // null.
                if (!response.Success)
                {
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
                resp.ErrorDetails = "Error in processing request. Please try again!";
                resp.ErrorCode = _statusCode;
            }
            else
            {
                // A recorded transport error takes priority over the status code and is passed
                // through unchanged.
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
