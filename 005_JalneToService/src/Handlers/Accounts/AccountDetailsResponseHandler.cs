/*
 * Turns the buffered reply to an e-bill details request into an HttpRequestCallResult. A 200 with
 * a non-empty body is deserialized as a BaseResponse of BillingDetails. Any other outcome becomes
 * an error code and message, taken from the status, body bytes and error fields kept by the
 * DefaultResponseHandler base.
 */
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Utility;
using System;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AccountDetailsResponseHandler : DefaultResponseHandler
    {
        #region Public Methods

        public override HttpRequestCallResult ResponseFinished()
        {
            var resp = new HttpRequestCallResult();

            // There are three outcomes: a 200 with a body is parsed; a failure with no transport
            // error recorded reports the HTTP status; otherwise the transport error code and text
            // are passed on.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<BillingDetails>>(_responseBytes.ToArray());
                if (response.Success)
                {
                    resp.Result = response.Data;
                }
                else
                {
                    // When the server reports failure without an Error object, the HTTP status
                    // (200 on this path) and a generic message fill the gap.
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
