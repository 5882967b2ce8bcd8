/*
 * Maps the reply to an add-account POST onto an HttpRequestCallResult. A non-empty 200 body is
 * deserialized as a BaseResponse of AddAccountResponse; anything else is reported as an error.
 */
using HttpServiceStack.Executer;

using System;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AddAccountResponseHandler : DefaultResponseHandler
    {
        #region Public Methods

        public override HttpRequestCallResult ResponseFinished()
        {
            var resp = new HttpRequestCallResult();

            // The empty-body check matters: a 200 with zero bytes is not deserialized but reported
            // as a failure with code 200 and a generic message.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<AddAccountResponse>>(_responseBytes.ToArray());
                if (response.Success)
                {
                    resp.Result = response.Data;
                }
                else
                {
                    resp.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    resp.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
            }
            else if (String.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                resp.ErrorDetails = "Error in processing request. Please try again!";
                resp.ErrorCode = _statusCode;
            }
            else
            {
                // Reached only when a transport error code or message was recorded; those values
                // are passed through unchanged.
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
