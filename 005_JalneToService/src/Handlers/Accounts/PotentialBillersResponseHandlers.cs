/*
 * Converts a finished response into an HttpRequestCallResult that holds either a list of Entity
 * objects or error details. It uses the status, body bytes, error fields and start time kept by
 * DefaultResponseHandler.
 */
using HttpServiceStack.Executer;
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class PotentialBillersResponseHandlers: DefaultResponseHandler
    {
        public override HttpRequestCallResult ResponseFinished()
        {
            var httpRequestCallResult = new HttpRequestCallResult();
            // There is no status check here, so any non-empty body is decoded, whatever the HTTP
            // status; an error payload sent with a 400 or 500 still supplies its own code and
            // message.
            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<List<Entity>>>(_responseBytes.ToArray());
                if (response.Success)
                {
                    httpRequestCallResult.Result = response.Data;
                }
                else {
                    httpRequestCallResult.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    httpRequestCallResult.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
            }
            else
            {
                // With no body and no recorded transport error, a generic message is paired with
                // the HTTP status code; otherwise the recorded code and message are passed through
                // unchanged.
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

            httpRequestCallResult.ResponseFinishTime = DateTime.Now;
            httpRequestCallResult.RequestStartTime = _requestStartTime;
            return httpRequestCallResult;
        }
    }
}
