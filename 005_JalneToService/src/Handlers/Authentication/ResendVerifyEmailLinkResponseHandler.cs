/*
 * Gathers the reply to a resend-verification-email request and reports it as an
 * HttpRequestCallResult carrying the server's string Data or an error. It derives straight from
 * HttpResponseHandler and keeps all state in its own fields. ProcessResponse stores a copy of the
 * headers and the status and creates the buffer, ProcessData appends each body chunk, and
 * ProcessError may record a transport failure. ResponseFinished then reads that state to pick one
 * of three outcomes.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Linq;

using System;
using JalneTo.Service.Models;

namespace JalneTo.Service.Handlers.Authentication
{
    public class ResendVerifyEmailLinkResponseHandler : HttpResponseHandler
    {
        #region Private Fields

        private List<byte> _responseBytes;
        private int _statusCode;
        private int _errorCode;
        private Dictionary<string, string> _headers;
        private DateTime _requestStartTime = DateTime.MinValue;
        private string _errorMessage = String.Empty;

        #endregion

        #region Constructor

        public ResendVerifyEmailLinkResponseHandler()
        {
            // The start time is when the handler is built, not when the first byte is sent.
            _requestStartTime = DateTime.Now;
        }

        #endregion

        #region Public Methods

        public override int ProcessData(byte[] data)
        {
            if (_responseBytes == null)
            {
                // This fallback presizes the buffer from the Content-Length entry in the saved
                // headers.
                _responseBytes = new List<byte>(Convert.ToInt32(_headers["Content-Length"]));
            }
            // Each chunk is appended in arrival order, and the running total is returned.
            _responseBytes.AddRange(data.ToList());

            return _responseBytes.Count;
        }

        public override void ProcessError(int code, string error)
        {
            _errorCode = code;
            _errorMessage = error;
        }

        public override bool ProcessResponse(int statusCode, Dictionary<string, string> dictHeaders)
        {
            // A copy is kept, so later changes to the caller's dictionary do not affect this
            // handler.
            _headers = new Dictionary<string, string>(dictHeaders);
            _statusCode = statusCode;

            if (_responseBytes == null)
            {
                if (_headers.ContainsKey("Content-Length"))
                {
                    // A Content-Length of 2048 only sets the list's starting capacity; the list
                    // still grows if more bytes arrive.
                    _responseBytes = new List<byte>(Convert.ToInt32(_headers["Content-Length"]));
                }
                else
                {
                    _responseBytes = new List<byte>();
                }
            }

            // True only for 200; other statuses still get a buffer, and their outcome is decided
            // in ResponseFinished.
            if (statusCode == 200)
            {
                return true;
            }

            return false;
        }

        public override HttpRequestCallResult ResponseFinished()
        {
            var resp = new HttpRequestCallResult();

            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                var response = JalneTo.Service.Utility.Serializer.DeserializeObject<BaseResponse<String>>(_responseBytes.ToArray());
                if (!response.Success)
                {
                    // Success false with a null Error yields code 200 and the generic message from
                    // ServiceConstants.
                    resp.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    resp.ErrorDetails = response.Error?.Message ?? JalneTo.Service.Utility.ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    resp.Result = response.Data;
                }
            }
            else if (String.IsNullOrWhiteSpace(_errorMessage) && _errorCode == 0)
            {
                // Reached for a non-200 status or an empty body when no transport error was
                // recorded.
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
