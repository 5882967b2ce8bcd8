/*
 * Collects the reply to an account takeover POST and turns it into an HttpRequestCallResult
 * holding the server's string data or an error. It keeps its own buffer, status and error fields.
 * ProcessResponse runs first to record the status and headers and create the buffer. ProcessData
 * then appends body chunks, and ProcessError may record a transport failure. ResponseFinished
 * reads all of that state once the exchange ends.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Linq;

using System;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class AccountTakeOverResponseHandler : HttpResponseHandler
    {
        #region Private Fields

        private List<byte> _responseBytes;
        private int _statusCode, _errorCode;
        private Dictionary<string, string> _headers;
        private DateTime _requestStartTime = DateTime.MinValue;
        private string _errorMessage = String.Empty;

        #endregion

        #region Constructor

        public AccountTakeOverResponseHandler()
        {
            // Stamped at construction, so the reported start time is when the handler was created
            // rather than when bytes were sent.
            _requestStartTime = DateTime.Now;
        }

        #endregion

        #region Overriden Methods

        public override int ProcessData(byte[] data)
        {
            // Chunks that arrive before ProcessResponse has created the buffer, and null chunks,
            // are dropped and 0 is returned. Otherwise the running total is returned: chunks of
            // 512 and 300 bytes give 512, then 812.
            if (_responseBytes != null && data != null)
            {
                _responseBytes.AddRange(data.ToList());
                return _responseBytes.Count;
            }
            return 0;
        }

        public override void ProcessError(int code, string error)
        {
            _errorCode = code;
            _errorMessage = error;
        }

        public override bool ProcessResponse(int statusCode, Dictionary<string, string> dictHeaders)
        {
            _headers = new Dictionary<string, string>(dictHeaders);
            _statusCode = statusCode;

            if (_responseBytes == null)
            {
                if (_headers.ContainsKey("Content-Length"))
                {
                    // Content-Length only presizes the list; Convert.ToInt32 throws if the header
                    // value is not a number.
                    _responseBytes = new List<byte>(Convert.ToInt32(_headers["Content-Length"]));
                }
                else
                {
                    _responseBytes = new List<byte>();
                }
            }

            // Only a 200 returns true. The buffer is still created for other statuses, so
            // ProcessData can keep appending whatever is delivered.
            if (statusCode == 200)
            {
                return true;
            }

            return false;
        }

        public override HttpRequestCallResult ResponseFinished()
        {
            var resp = new HttpRequestCallResult();

            // A 200 with an empty body skips deserialization and falls to the next branches,
            // reporting status 200 with a generic message unless a transport error was recorded.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<string>>(_responseBytes.ToArray());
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
