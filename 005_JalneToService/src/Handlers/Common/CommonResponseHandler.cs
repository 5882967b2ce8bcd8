using System;
using System.Collections.Generic;
using System.Linq;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Common
{
    /// <summary>
    /// Generic response handler; T is the type of the Data field in the BaseResponse envelope, and
    /// its value becomes the call result.
    /// </summary>
    public class CommonResponseHandler<T> : HttpServiceStack.Request.HttpResponseHandler
    {
        #region Variables
        /// <summary>
        /// Fields are public so a subclass can override ResponseFinished and read the collected
        /// state directly.
        /// </summary>
        public List<byte> _responseBytes;
        public int _statusCode;
        public int _errorCode;
        public System.Collections.Generic.Dictionary<string, string> _headers;
        /// <summary>
        /// Replaced by the construction time, so each handler instance must be created per request.
        /// </summary>
        public DateTime _requestStartTime = DateTime.MinValue;
        public string _errorMessage = String.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public CommonResponseHandler()
        {
            this._requestStartTime = DateTime.Now;
        }
        #endregion

        #region HttpResponseHandler Implementation

        /// <summary>
        /// Common handle, keep saving the data, incrementally
        /// </summary>
        /// <param name="data">Data to be saved</param>
        /// <returns>Count of bytes saved</returns>
        public override int ProcessData(byte[] data)
        {
            // Data that arrives before ProcessResponse has set up the buffer is dropped and 0 is
            // returned.
            if (this._responseBytes != null && data != null)
            {
                this._responseBytes.AddRange(data.ToList());
                return this._responseBytes.Count;
            }

            return 0;
        }

        /// <summary>
        /// In case of errors, allocated them to the variables
        /// </summary>
        /// <param name="code">Code, particular to context</param>
        /// <param name="error">Error message</param>
        public override void ProcessError(int code, string error)
        {
            this._errorCode = code;
            this._errorMessage = error;
        }

        /// <summary>
        /// Stores the status code and headers of the response
        /// </summary>
        /// <param name="statusCode">HTTP Status code valuee</param>
        /// <param name="dictHeaders">Dictionary of headers</param>
        /// <returns>Success or not</returns>
        public override bool ProcessResponse(int statusCode, System.Collections.Generic.Dictionary<string, string> dictHeaders)
        {
            // Headers are copied so later changes to the caller's dictionary do not affect this
            // handler.
            this._headers = new System.Collections.Generic.Dictionary<string, string>(dictHeaders);
            this._statusCode = statusCode;

            // The buffer is created only once, so a repeated ProcessResponse call keeps bytes
            // already received.
            if (this._responseBytes == null)
            {
                if (this._headers.ContainsKey("Content-Length"))
                {
                    // Content-Length only presizes the list; a value that is not numeric throws,
                    // and a value above int range overflows.
                    this._responseBytes = new System.Collections.Generic.List<byte>(Convert.ToInt32(this._headers["Content-Length"]));
                }
                else
                {
                    this._responseBytes = new System.Collections.Generic.List<byte>();
                }
            }

            // Only 200 counts as success; any other status, including other 2xx codes, returns
            // false.
            if (statusCode == 200)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Request finished, process the downloaded bytes, convert to<T>, set any errors we faced etc...
        /// </summary>
        /// <returns>HttpRequestCallResult with callback response</returns>
        public override HttpServiceStack.Executer.HttpRequestCallResult ResponseFinished()
        {
            HttpServiceStack.Executer.HttpRequestCallResult httpResult = new HttpServiceStack.Executer.HttpRequestCallResult();

            //Get response from inside _responseBytes
            if (this._statusCode == 200 && this._responseBytes != null && this._responseBytes.Count > 0)
            {
                var response = Serializer.DeserializeObject<BaseResponse<T>>(_responseBytes.ToArray());
                // A failed reply without Error reports the generic error with the status code.
                if (!response.Success)
                {
                    httpResult.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                    httpResult.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                }
                else
                {
                    httpResult.Result = response.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(this._errorMessage) && this._errorCode == 0)
            {
                httpResult.ErrorDetails = "Error in processing request. Please try again!";
                httpResult.ErrorCode = this._statusCode;
            }
            else
            {
                httpResult.ErrorCode = this._errorCode;
                httpResult.ErrorDetails = this._errorMessage;
            }

            httpResult.ResponseFinishTime = DateTime.Now;
            httpResult.RequestStartTime = this._requestStartTime;


            return httpResult;
        }
        #endregion
    }
}
