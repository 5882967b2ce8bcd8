/*
 * Collects the reply to a forgot-password request and reports it as an HttpRequestCallResult. It
 * declares buffer, status and error fields of its own, separate from those of
 * DefaultResponseHandler, and its overrides fill and read only these. ProcessResponse records the
 * status and headers and creates the buffer. ProcessData then appends body chunks, and
 * ProcessError records a transport failure. ResponseFinished turns that state into the result.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using System.Collections.Generic;
using System.Linq;

using System;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models;

namespace JalneTo.Service.Handlers.Authentication
{
    public class ForgotPasswordResponseHandler : DefaultResponseHandler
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

        public ForgotPasswordResponseHandler()
        {
            // The start time is taken when the handler is constructed.
            _requestStartTime = DateTime.Now;
        }

        #endregion

        #region Public Methods

        public override int ProcessData(byte[] data)
        {
            // This fallback reads Content-Length from the saved headers. It relies on
            // ProcessResponse having run first and on that header being present.
            if (_responseBytes == null)
            {
                _responseBytes = new List<byte>(Convert.ToInt32(_headers["Content-Length"]));
            }
            // Returns the running total, so chunks of 100 and 50 bytes give 100, then 150.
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
            // A copy is stored so that later changes to the caller's dictionary do not reach this
            // handler.
            _headers = new Dictionary<string, string>(dictHeaders);
            _statusCode = statusCode;

            if (_responseBytes == null)
            {
                if (_headers.ContainsKey("Content-Length"))
                {
                    _responseBytes = new List<byte>(Convert.ToInt32(_headers["Content-Length"]));
                }
                else
                {
                    _responseBytes = new List<byte>();
                }
            }

            // Only a 200 returns true; for other statuses the buffer is still prepared.
            if (statusCode == 200)
            {
                return true;
            }

            return false;
        }

        public override HttpRequestCallResult ResponseFinished()
        {
            var resp = new HttpRequestCallResult();

            // The generic error path also covers a 200 with an empty body, giving ErrorCode 200.
            if (_statusCode == 200 && _responseBytes != null && _responseBytes.Count > 0)
            {
                // Fully qualified names are needed here because JalneTo.Service.Utility is not
                // imported at the top of the file.
                var response = JalneTo.Service.Utility.Serializer.DeserializeObject<BaseResponse<Object>>(_responseBytes.ToArray());
                if (!response.Success)
                {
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
