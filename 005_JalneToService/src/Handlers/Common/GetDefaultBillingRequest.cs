/*
 * Fetches the user's default billing details with an authenticated GET to the mobile
 * GetDefaultBilling path and parses the reply into a BillingInfo. The response handler is
 * standalone and keeps its own private copies of the buffer, status, headers and error fields. The
 * executing layer feeds it through ProcessResponse, then ProcessData for each chunk, ProcessError
 * on transport failure, and finally ResponseFinished. ProcessData depends on the headers that
 * ProcessResponse stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Common
{
    public class GetDefaultBillingRequest : UserAuthenticationServiceRequest
    {
        public override string Url
        {
            get
            {
                return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, "mobile", "GetDefaultBilling");
            }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.GET; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("Authorization", "bearer " + this.AccessToken);
                // The header is rebuilt on each read from the current AccessToken.
                return dictionary;
            }
        }
    }

    public class GetDefaultBillingResponseHandler : HttpServiceStack.Request.HttpResponseHandler
    {
        #region Private Variables
        /// <summary>
        /// Accumulates the body across ProcessData calls; it is null until ProcessResponse or
        /// ProcessData allocates it.
        /// </summary>
        List<byte> _responseBytes;
        int _statusCode;
        int _errorCode;
        System.Collections.Generic.Dictionary<string, string> _headers;
        /// <summary>
        /// Recorded at construction and copied into the result as RequestStartTime.
        /// </summary>
        DateTime _requestStartTime = DateTime.MinValue;
        /// <summary>
        /// Starts empty, so ResponseFinished treats the reply as having no transport error until
        /// ProcessError sets a message.
        /// </summary>
        string _errorMessage = String.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public GetDefaultBillingResponseHandler()
        {
            // The start time is taken when the handler is created, not when the first byte
            // arrives.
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
            // Allocation here reads Content-Length from _headers, so it relies on ProcessResponse
            // having stored the headers first. When ProcessResponse has run, the list already
            // exists and this step is skipped.
            if (this._responseBytes == null)
            {
                this._responseBytes = new List<byte>(Convert.ToInt32(this._headers["Content-Length"]));
            }
            // Each chunk is appended in arrival order, and the running total of buffered bytes is
            // returned.
            this._responseBytes.AddRange(data.ToList());
            return this._responseBytes.Count;
        }

        /// <summary>
        /// In case of errors, allocated them to the variables
        /// </summary>
        /// <param name="code">Code, particular to context</param>
        /// <param name="error">Error message</param>
        public override void ProcessError(int code, string error)
        {
            this._errorCode = code;
            // These two fields steer ResponseFinished: a non-empty message or a non-zero code
            // makes it report this error when no usable body exists.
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
            // The headers are copied, so later changes to the caller's dictionary do not affect
            // this handler.
            this._headers = new Dictionary<string, string>(dictHeaders);
            this._statusCode = statusCode;

            if (this._responseBytes == null)
            {
                if (this._headers.ContainsKey("Content-Length"))
                {
                    // Content-Length only sets the initial capacity; the list still grows if more
                    // bytes arrive. For example, "512" reserves 512 entries.
                    this._responseBytes = new List<byte>(Convert.ToInt32(this._headers["Content-Length"]));
                }
                else
                {
                    this._responseBytes = new List<byte>();
                }
            }

            // The return value reports success only for 200; a 201 or 204, for example, returns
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
                // Parsing happens only for status 200 with a non-empty body.
                var response = Serializer.DeserializeObject<BaseResponse<BillingInfo>>(_responseBytes.ToArray());
                if (!response.Success)
                {
                    // With no Error object, only ErrorDetails is set here, unlike the other
                    // handlers, which also copy the status into ErrorCode.
                    if (response.Error == null)
                    {
                        httpResult.ErrorDetails = "Error in processing request. Please try again!";
                    }
                    else
                    {
                        httpResult.ErrorCode = response.Error?.ErrorCode ?? _statusCode;
                        httpResult.ErrorDetails = response.Error?.Message ?? ServiceConstants.ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN;
                    }
                }
                else
                {
                    httpResult.Result = response.Data;
                }
            }
            else if (string.IsNullOrWhiteSpace(this._errorMessage) && this._errorCode == 0)
            {
                // Used for an empty body or a non-200 status when no transport error was recorded,
                // e.g. status 502 yields ErrorCode 502.
                httpResult.ErrorDetails = "Error in processing request. Please try again!";
                httpResult.ErrorCode = this._statusCode;
            }
            else
            {
                // A recorded transport error overrides the status code.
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
