/*
 * Collects the reply to the pending-payments list call and turns it into an HttpRequestCallResult,
 * keeping its own status, header, body and error state rather than inheriting them.
 * ProcessResponse records the status and headers and prepares the byte buffer. ProcessData appends
 * each chunk, and ProcessError records a transport failure. ResponseFinished parses the buffered
 * bytes as a BaseResponse of a list of GetPendingPaymentListResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using JalneTo.Service.Models;
using JalneTo.Service.Models.AutoPay;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class GetPendingPaymentsListResponseHandler : HttpResponseHandler
    {
        public GetPendingPaymentsListResponseHandler()
        {
            // The start time is taken when the handler is created, replacing the MinValue
            // initializer, and is copied into the result as RequestStartTime.
            _requestStartTime = DateTime.Now;
        }

        private List<byte> _responseBytes;

        private int _statusCode;
        private int _errorCode;
        private Dictionary<string, string> _headers;
        private DateTime _requestStartTime = DateTime.MinValue;

        private string _errorMessage = String.Empty;

        public override Int32 ProcessData(Byte[] data)
        {
            // This fallback reads the Content-Length header, so it depends on ProcessResponse
            // having stored _headers first. When the calls come in that order, the list already
            // exists and this branch is skipped.
            if (_responseBytes == null)
            {
                _responseBytes = new List<byte>(Convert.ToInt32(_headers["Content-Length"]));
            }

            _responseBytes.AddRange(data.ToList());
            // Returns the running total; for example, chunks of 512 and 300 bytes give 512 and
            // then 812.
            return _responseBytes.Count;
        }

        public override void ProcessError(Int32 code, String error)
        {
            _errorCode = code;
            _errorMessage = error;
        }

        public override bool ProcessResponse(Int32 statusCode, Dictionary<string, string> dictHeaders)
        {
            _headers = new Dictionary<string, string>(dictHeaders);
            _statusCode = statusCode;
            if (_responseBytes == null)
            {
                // Content-Length only sets the starting capacity; Convert.ToInt32 throws on a
                // non-numeric value or one above int.MaxValue.
                if (_headers.ContainsKey("Content-Length"))
                {
                    _responseBytes = new List<byte>(Convert.ToInt32(_headers["Content-Length"]));
                }
                else
                {
                    _responseBytes = new List<byte>();
                }
            }

            // Only a 200 reports success here, but ResponseFinished does not look at the status
            // and parses whatever body was buffered.
            if (statusCode == 200)
                return true;
            else
                return false;
        }

        public override HttpRequestCallResult ResponseFinished()
        {
            var result = new HttpRequestCallResult();

            if (_responseBytes != null && _responseBytes.Count > 0)
            {
                var response =
                    Serializer.DeserializeObject<BaseResponse<List<GetPendingPaymentListResponse>>>(_responseBytes.ToArray());

                if (!response.Success)
                {
                    result.ErrorCode = response.Error?.ErrorCode ?? _statusCode;

                    result.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;

                }
                else
                {
                    result.Result = response.Data;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
                {
                    result.ErrorDetails = "Error in processing request. Please try again!";
                    result.ErrorCode = _statusCode;
                }
                else
                {
                    result.ErrorCode = _errorCode;
                    result.ErrorDetails = _errorMessage;
                }
            }

            result.ResponseFinishTime = DateTime.Now;

            result.RequestStartTime = _requestStartTime;

            return result;
        }
    }
}
