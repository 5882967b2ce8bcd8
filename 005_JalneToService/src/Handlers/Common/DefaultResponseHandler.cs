using System;
using System.Collections.Generic;
using System.Linq;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Common
{
    /// <summary>
    /// Base handler for replies whose Data is a string; subclasses override ResponseFinished to
    /// read other Data types.
    /// </summary>
    public class DefaultResponseHandler : HttpServiceStack.Request.HttpResponseHandler
    {
        #region Variables
        public List<byte> _responseBytes;
        public int _statusCode;
        public int _errorCode;
        public Dictionary<string, string> _headers;
        /// <summary>
        /// Stored by the overloaded constructor but never read in this class.
        /// </summary>
        public BaseResponse<Type> _type;
        public DateTime _requestStartTime = DateTime.MinValue;
        public string _errorMessage = String.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DefaultResponseHandler()
        {
            this._requestStartTime = DateTime.Now;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="pType"></param>
        public DefaultResponseHandler(BaseResponse<Type> pType)
        {
            // Each construction records the start time, so a handler should not be reused across
            // requests.
            this._requestStartTime = DateTime.Now;
            this._type = pType;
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
            // Bytes are kept only after ProcessResponse has created the buffer; anything earlier
            // is lost.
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
        public override bool ProcessResponse(int statusCode, Dictionary<string, string> dictHeaders)
        {
            // Copies the headers; a null dictionary throws here.
            this._headers = new Dictionary<string, string>(dictHeaders);
            this._statusCode = statusCode;

            // If the buffer already exists it is kept and further data is appended to it.
            if (this._responseBytes == null)
            {
                if (this._headers.ContainsKey("Content-Length"))
                {
                    // Presizing only; a non-numeric or oversized Content-Length throws.
                    this._responseBytes = new List<byte>(Convert.ToInt32(this._headers["Content-Length"]));
                }
                else
                {
                    this._responseBytes = new List<byte>();
                }
            }

            // Only exactly 200 is treated as success.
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
                // Data is always read as a string here; subclasses that need a typed result must
                // override this method.
                var response = Serializer.DeserializeObject<BaseResponse<string>>(_responseBytes.ToArray());
                // On failure without an Error object, a generic error is reported.
                if (!response.Success && response.Error == null)
                {
                    httpResult.ErrorDetails = ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                    httpResult.ErrorCode = this._statusCode;
                }
                else if (!response.Success)
                {
                    httpResult.ErrorCode = response.Error.ErrorCode;
                    httpResult.ErrorDetails = response.Error.Message;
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
