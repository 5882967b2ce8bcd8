/*
 * Builds the authenticated POST that saves a new autopay and maps its reply onto a call result.
 * The request serializes an Autopay model held in AddAutopay to UTF-8 JSON once, caches the bytes,
 * and posts them to the mobile AddAutopay path with a bearer token header. The handler relies on
 * DefaultResponseHandler to collect the body bytes, status and transport errors. Its
 * ResponseFinished then parses a BaseResponse of SaveAutopayResponse, or reports an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HttpServiceStack.Request;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Models.AutoPay;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Autopay
{
    public class AddAutopayRequest : UserAuthenticationServiceRequest
    {
        public AddAutopayRequest()
            :
            base()
        {
            // Creates an empty Autopay so the property is never null before a caller fills it.
            AddAutopay = new Models.AutoPay.Autopay();
        }

        public Models.AutoPay.Autopay AddAutopay { get; set; }

        public override string Url
        {
            get { return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, "mobile", "AddAutopay"); }
        }

        //Byte array containing the body of the request. This specifies what the request itself looks like, that is, the data you are sending to the server.
        byte[] _body;

        public override byte[] Body
        {
            get
            {

                if (_body == null)
                {
                    // The body is serialized once and cached; edits to AddAutopay after the first
                    // Body read are not reflected in the bytes sent.
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(AddAutopay));
                }

                return _body;
            }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return HttpRequest.HttpMethod.POST; }
        }

        public override string ContentType
        {
            get { return "application/json"; }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // The dictionary is rebuilt on each read, so it always carries the current
                // AccessToken.
                dictionary.Add("Authorization", "bearer " + this.AccessToken);
                return dictionary;
            }
        }
    }

    public class AddAutopayResponseHandler : Common.DefaultResponseHandler
    {
        /// <summary>
        /// Request finished, process the downloaded bytes, convert to<T>, set any errors we faced etc...
        /// </summary>
        /// <returns>HttpRequestCallResult with callback response</returns>
        public override HttpServiceStack.Executer.HttpRequestCallResult ResponseFinished()
        {
            HttpServiceStack.Executer.HttpRequestCallResult httpResult = new HttpServiceStack.Executer.HttpRequestCallResult();

            //Get response from inside _responseBytes
            if (this._responseBytes != null && this._responseBytes.Count > 0)
            {
                // The status code is not checked here, so any reply with a body is parsed. A
                // non-200 reply with a JSON body is judged by its Success flag and Error.
                var response = Serializer.DeserializeObject<BaseResponse<SaveAutopayResponse>>(_responseBytes.ToArray());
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
                // This branch is reached only when no body arrived and no transport error was
                // recorded. The status code, for example 401, becomes the ErrorCode.
                httpResult.ErrorDetails = "Error in processing request. Please try again!";
                httpResult.ErrorCode = this._statusCode;
            }
            else
            {
                // The code and message come from ProcessError, which DefaultResponseHandler stores
                // in these fields.
                httpResult.ErrorCode = this._errorCode;
                httpResult.ErrorDetails = this._errorMessage;
            }

            httpResult.ResponseFinishTime = DateTime.Now;
            // The start time is taken from handler construction, not from when the request was
            // sent.
            httpResult.RequestStartTime = this._requestStartTime;


            return httpResult;
        }
    }
}
