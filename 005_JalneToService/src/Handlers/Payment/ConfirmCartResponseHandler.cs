/*
 * Converts a finished confirm-cart call into an HttpRequestCallResult. Unlike the status-checked
 * handlers, it parses any non-empty body whatever the HTTP status, and it treats a parse failure
 * as having no body. A parsed body is used only when it reports success or carries an Error.
 * Otherwise the transport error fields or the HTTP status decide the result.
 */
using HttpServiceStack.Executer;
using System;
using System.Linq;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Payment;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Payment
{
    public class ConfirmCartResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            BaseResponse<ConfirmCartResponse> jsonObject = null;
            // There is no status check here, so a 400 whose body holds a server error is still
            // read.
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                try
                {
                    jsonObject =
        Serializer.DeserializeObject<BaseResponse<ConfirmCartResponse>>(_responseBytes.ToArray());
                }
                catch (Exception)
                {
                    // Malformed JSON is not rethrown; the call then falls to the transport
                    // branches.
                    jsonObject = null;
                }
            }
            // A body with Success false and no Error is ignored, exactly as if it were missing.
            if (jsonObject != null && (jsonObject.Success || jsonObject.Error != null))
            {
                if (!jsonObject.Success)
                {
                    // Error is non-null here because of the check above, so no fallback is needed.
                    result.ErrorCode = jsonObject.Error.ErrorCode;
                    result.ErrorDetails = jsonObject.Error.Message;
                }
                else
                {
                    result.Result = jsonObject.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // No parsed body and no transport error, so the status is reported. For example, a
                // 502 with empty bytes gives ErrorCode 502.
                result.ErrorDetails = "Error in processing request. Please try again!";
                result.ErrorCode = _statusCode;
            }
            else
            {
                // A recorded transport error wins whenever a usable body is absent.
                result.ErrorCode = _errorCode;
                result.ErrorDetails = _errorMessage;
            }
            result.ResponseFinishTime = DateTime.Now;
            result.RequestStartTime = _requestStartTime;
            return result;
        }
    }
}
