/*
 * Converts the reply to the accounts listing into an HttpRequestCallResult whose Result is a List
 * of UserAccounts on success. It relies on the status, body bytes and error fields kept by its
 * DefaultResponseHandler base.
 */
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Utility;
using System;
using System.Collections.Generic;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AccountsResponseHandler : DefaultResponseHandler
    {
        #region Public Methods

        public override HttpRequestCallResult ResponseFinished()
        {
            var resp = new HttpRequestCallResult();

            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<List<UserAccounts>>>(_responseBytes.ToArray());
                // A 200 can still carry Success false. The server's error code and message are
                // then used, falling back to the HTTP status and a generic message when Error is
                // null.
                if (!response.Success)
                {
                    resp.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    resp.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    // Data is passed through as is, so an empty or null list reaches the caller
                    // unchanged.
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
                resp.ErrorCode = _errorCode;
                resp.ErrorDetails = _errorMessage;
            }

            // Both timestamps are set on every path, error paths included.
            resp.ResponseFinishTime = DateTime.Now;
            resp.RequestStartTime = _requestStartTime;
            return resp;
        }

        #endregion
    }
}
