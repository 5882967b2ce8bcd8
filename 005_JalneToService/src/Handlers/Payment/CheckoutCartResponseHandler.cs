/*
 * Maps a finished checkout call to an HttpRequestCallResult. A 200 with body bytes is parsed as
 * BaseResponse<CheckoutCartResponse>. A server-reported failure becomes ErrorCode and
 * ErrorDetails, and success puts Data in Result. Without a parsed body, the inherited transport
 * error or the HTTP status is reported instead. Start and finish times are set on every path.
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
    public class CheckoutCartResponseHandler : DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            HttpRequestCallResult result = new HttpRequestCallResult();
            // Any status other than 200, or an empty body, skips parsing entirely.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                BaseResponse<CheckoutCartResponse> jsonObject =
        Serializer.DeserializeObject<BaseResponse<CheckoutCartResponse>>(_responseBytes.ToArray());
                if (!jsonObject.Success)
                {
                    // With Success false and Error null, the result is ErrorCode 200 plus the
                    // generic constant message.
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
                // Nothing was recorded by the transport layer, for example an empty 200 or a 503,
                // so the raw status is used with a fixed message.
                result.ErrorDetails = "Error in processing request. Please try again!";
                result.ErrorCode = _statusCode;
            }
            else
            {
                // Otherwise the transport error code and message are copied as they are.
                result.ErrorCode = _errorCode;
                result.ErrorDetails = _errorMessage;
            }
            result.ResponseFinishTime = DateTime.Now;
            result.RequestStartTime = _requestStartTime;
            return result;
        }
    }
}
