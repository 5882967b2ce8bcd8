/*
 * Maps a finished schedule-payment call to an HttpRequestCallResult. Only a 200 with a non-empty
 * body is parsed, as BaseResponse<SchedulePaymentResponse>. Its Data becomes Result on success,
 * and its error fields are copied on failure. Every other case reports the inherited transport
 * error or the HTTP status. The inherited start time and the current time are attached to the
 * result.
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
    public class SchedulePaymentResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            // Non-200 statuses are never parsed, even if they carry a body.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<SchedulePaymentResponse> jsonObject =
        Serializer.DeserializeObject<BaseResponse<SchedulePaymentResponse>>(_responseBytes.ToArray());
                if (!jsonObject.Success)
                {
                    // A failure without an Error object yields ErrorCode 200 and the constant
                    // retry message.
                    result.ErrorCode = jsonObject.Error?.ErrorCode ?? _statusCode;
                    result.ErrorDetails = jsonObject.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    result.Result = jsonObject.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // No transport error was recorded, so the status is surfaced. For example, a 401
                // gives ErrorCode 401.
                result.ErrorDetails = "Error in processing request. Please try again!";
                result.ErrorCode = _statusCode;
            }
            else
            {
                // The transport code and message pass through as they are.
                result.ErrorCode = _errorCode;
                result.ErrorDetails = _errorMessage;
            }
            result.ResponseFinishTime = DateTime.Now;
            result.RequestStartTime = _requestStartTime;
            return result;
        }
    }
}
