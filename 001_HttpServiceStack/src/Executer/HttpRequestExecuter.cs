using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity;
using HttpServiceStack.Request;
using Plugin.DeviceInfo;

namespace HttpServiceStack.Executer
{
	/// <summary>
	/// Callback shape for receiving a finished call result.
	/// </summary>
	public delegate void ResponseDelegate(HttpRequestCallResult httpRequestCallResult);

	/// <summary>
	/// Runs one request at a time; a second MakeRequest while busy fails at once and reports to
	/// its own handler, leaving the running request alone.
	/// </summary>
	public class HttpRequestExecuter
	{
		private const int BUFFER_SIZE = 2048;
		protected HttpRequestCall _httpRequestCall;
	    private const int _defaultTimeout = 30 * 1000;
        private System.Net.HttpWebRequest _httpWebRequest;
		/// <summary>
		/// Blocks the worker thread in CallAPI until a response callback or an error signals it.
		/// </summary>
		private ManualResetEvent _waitRequest = new ManualResetEvent(false);
	    public const int SESSION_EXPIRED_ERROR_CODE = 1;
	    public const int NETWORK_CONNECTION_ERROR_CODE = 2;
        public const string NETWORK_CONNECTION_ERROR_MESSAGE = "No network connection. Please check your network connection and try again.";
		public const string API_EXCEPTION_ERROR_MESSAGE = "Unable to reach Elvelix server. Please try later.";
	    /// <summary>
	    /// Used as the error code when no HTTP response is available.
	    /// </summary>
	    public const int API_EXCEPTION_ERROR_CODE = 503;

        private static readonly string[] HTTP_VERBS = { "GET", "POST", "PUT", "PATCH", "DELETE" };

        public const string X_APP_VERSION = "x-app-version";
        public const string X_OS_TYPE = "x-os-type";
        public const string X_OS_VERSION = "x-os-version";

		private bool _isBusy;

        public bool IsBusy
		{
			get { return _isBusy; }
			private set { _isBusy = value; }
		}

		/// <summary>
		/// Always returns a result rather than throwing; errors go to the handler's ProcessError,
		/// then ResponseFinished supplies the result.
		/// </summary>
		public async Task<HttpRequestCallResult> MakeRequest(HttpRequestCall mcdDECall)
		{
			if (IsBusy)
			{
				// Kept out of the try, whose catch and finally would report to and clean up the
				// running request.
				mcdDECall.HttpResponseHandler.ProcessError(API_EXCEPTION_ERROR_CODE, "Executer busy loading another request.");
				return mcdDECall.HttpResponseHandler.ResponseFinished();
			}

			try
			{
				IsBusy = true;

                if (!CrossConnectivity.Current.IsConnected)
                {
                    // Keeps the offline path asynchronous; it returns without calling the handler
                    // at all.
                    await Task.Delay(10);
                    return new HttpRequestCallResult(){ErrorCode = NETWORK_CONNECTION_ERROR_CODE, ErrorDetails = NETWORK_CONNECTION_ERROR_MESSAGE};
                }

			    // Set only after the busy and connection checks, so those paths never touch the
			    // request's handler.
			    _httpRequestCall = mcdDECall;
			    var requestCallResult = await ExecuteTask();

			    return requestCallResult;
			}
			catch (Exception ex)
			{
			    ProcessAPIError(ex);
                return ProcessAPIResponseFinish();
			}
			finally
			{
                // Runs on every path, including the offline early return, so the busy flag is
                // always released.
                Cleanup();
			}
		}

		private async Task<HttpRequestCallResult> ExecuteTask()
		{
			return await TaskFunction();
		}

		protected virtual async Task<HttpRequestCallResult> TaskFunction()
		{
			HttpRequestCallResult requestCallResult = null;
			// Runs the blocking wait on a pool thread so the caller's thread is not held.
			await Task.Run(
			               () =>
			{
			    CreateRequest();
                CallAPI();	    
			    requestCallResult = ProcessAPIResponseFinish();
			});
			return requestCallResult;
		}


		protected void CreateRequest()
		{
			// The request itself is not null-checked here; a null HttpRequest fails when reading
			// Url.
			if (null == _httpRequestCall || null == _httpRequestCall || null == _httpRequestCall.HttpResponseHandler)
			{
				throw new ArgumentNullException();
			}

            // Only HTTP URLs give an HttpWebRequest; anything else is rejected below.
            _httpWebRequest = System.Net.WebRequest.Create(_httpRequestCall.HttpRequest.Url) as System.Net.HttpWebRequest;

			if (null == _httpWebRequest)
			{
				throw new InvalidOperationException();
			}

            _httpWebRequest.ContentType = _httpRequestCall.HttpRequest.ContentType;
            // The aliases (Post, HttpPost, ...) share their verb's value, so the verb comes from the value.
            _httpWebRequest.Method = HTTP_VERBS[(int)_httpRequestCall.HttpRequest.HttpMethodType];
            SetHeader();
		}

	    private void SetHeader()
	    {
            // Custom headers come first, so the three version headers below override any custom
            // ones with the same names.
            if (null != _httpRequestCall && null != _httpRequestCall.HttpRequest && null != _httpRequestCall.HttpRequest.CustomHeaders && _httpRequestCall.HttpRequest.CustomHeaders.Count > 0)
            {
                foreach (var keyValuePair in _httpRequestCall.HttpRequest.CustomHeaders)
                {
                    _httpWebRequest.Headers[keyValuePair.Key] = keyValuePair.Value;
                }
            }

            _httpWebRequest.Headers[X_APP_VERSION] = CrossDeviceInfo.Current.AppVersion;
            _httpWebRequest.Headers[X_OS_TYPE] = CrossDeviceInfo.Current.Platform.ToString();
            _httpWebRequest.Headers[X_OS_VERSION] = CrossDeviceInfo.Current.Version;
	    }

	    protected IAsyncResult CallAPI()
		{
			try
			{
			    // Must be cleared before starting, or a stale signal would let WaitOne return
			    // before the response.
			    _waitRequest.Reset();
			    IAsyncResult asynchronousResult = null;
			    if (null != _httpRequestCall.HttpRequest.Body )
			    {
			        // With a body, the response is started from the stream callback after the body
			        // is written.
			        asynchronousResult = _httpWebRequest.BeginGetRequestStream(GetRequestStreamCallback, null);
			    }
			    else
			    {
                    asynchronousResult = GetResponse();
			    }
                // A callback must always call Set, which the finally blocks and catches ensure. A
                // request with no answer by the timeout is aborted; its callback then reports the
                // failure and calls Set.
                if (!_waitRequest.WaitOne(_defaultTimeout))
                {
                    _httpWebRequest.Abort();
                    _waitRequest.WaitOne();
                }
				return asynchronousResult;
			}
			catch (Exception ex)
			{
                ProcessAPIError(ex);
			    return null;
			}
		}

        private void GetRequestStreamCallback(IAsyncResult asynchronousResult)
	    {
	        try
	        {
	            // Cleanup may already have cleared these if the call ended early.
	            if (null == _httpRequestCall || null == _httpWebRequest)
	            {
	                return;
	            }

                if (null != _httpRequestCall.HttpRequest.Body && _httpRequestCall.HttpRequest.Body.Length > 0)
                {
                    WriteRequestBody(asynchronousResult);
                }
                GetResponse();
	        }
	        catch (Exception ex)
	        {
                ProcessAPIError(ex);
                // Only set here on error; on success RespCallback sets it after GetResponse.
                _waitRequest.Set();
	        }
        }

        private IAsyncResult GetResponse()
	    {
            return _httpWebRequest.BeginGetResponse(RespCallback, null);
	    }

        private void RespCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                var httpWebResponse = GetHttpWebResponse(asynchronousResult);
                // Casting the enum gives the numeric code, e.g. 404 for NotFound.
                _httpRequestCall.StatusCode = (int)httpWebResponse.StatusCode;
                if (_httpRequestCall.HttpResponseHandler.ProcessResponse((int)httpWebResponse.StatusCode, GetHeaders(httpWebResponse)))
                {
                    ReadAPIResponse(httpWebResponse);
                }
                else
                {
                    // The body is not read, so the response is closed here to release its connection.
                    httpWebResponse.Close();
                }
            }
            catch (Exception ex)
            {
                ProcessAPIError(ex);
            }
            finally
            {
                _waitRequest.Set();
            }
        }

        private System.Net.HttpWebResponse GetHttpWebResponse(IAsyncResult asynchronousResult)
        {
            try
            {
                // Error statuses arrive as WebException; the response is pulled out so 4xx and 5xx
                // bodies still reach the handler.
                return _httpWebRequest.EndGetResponse(asynchronousResult) as System.Net.HttpWebResponse;
            }
            catch (Exception ex)
            {
                if (ex is System.Net.WebException)
                {
                    var httpWebResponse = ((System.Net.WebException)ex).Response as System.Net.HttpWebResponse;
                    if (null != httpWebResponse)
                    {
                        return httpWebResponse;
                    }
                }

                // Rethrowing this way resets the stack trace; the catch in RespCallback reports
                // it.
                throw ex;
            }
        }

        protected HttpRequestCallResult ProcessAPIResponseFinish()
        {
            return _httpRequestCall.HttpResponseHandler.ResponseFinished();
        }

		private void ProcessAPIError(Exception ex)
		{
		    // An HTTP error keeps its real status code; anything else is reported as 503 with the
		    // fixed message.
		    if (ex is System.Net.WebException)
		    {
		        var httpWebResponse = ((System.Net.WebException) ex).Response as System.Net.HttpWebResponse;
		        if (null != httpWebResponse)
		        {
		            _httpRequestCall.HttpResponseHandler.ProcessError((int)httpWebResponse.StatusCode, ex.Message);
		            return;
		        }
		    }

            _httpRequestCall.HttpResponseHandler.ProcessError( API_EXCEPTION_ERROR_CODE, API_EXCEPTION_ERROR_MESSAGE);
		}

        private void ReadAPIResponse(System.Net.HttpWebResponse response)
        {
            using (var stream = response.GetResponseStream())
            {
                var buffer = new byte[BUFFER_SIZE];
                int bytesRead;
                // Each chunk is passed as a fresh array sized to the bytes read, e.g. 5000 bytes
                // gives chunks of 2048, 2048 and 904.
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var data = new byte[bytesRead];
                    Array.Copy(buffer, data, bytesRead);
                    _httpRequestCall.HttpResponseHandler.ProcessData(data);
                    buffer = new byte[BUFFER_SIZE];
                }
            }
        }

        private void WriteRequestBody(IAsyncResult asynchronousResult)
        {
            using (Stream postStream = _httpWebRequest.EndGetRequestStream(asynchronousResult))
            {
                if (null != postStream)
                {
                    postStream.Write(_httpRequestCall.HttpRequest.Body, 0, _httpRequestCall.HttpRequest.Body.Length);
                }
            }
        }

	    private Dictionary<string, string> GetHeaders (System.Net.HttpWebResponse response)
        {
            var dictRet = new Dictionary<string, string>();
	        if (null != response && null != response.Headers && response.Headers.Count > 0)
	        {
	            foreach (var strKey in response.Headers.AllKeys)
	            {
                    // Add throws on a duplicate key.
                    dictRet.Add(strKey, response.Headers[strKey]);    
	            }
	        }
	        return dictRet;
	    }

        private void Cleanup()
        {
            _httpRequestCall = null;
            _httpWebRequest = null;
            IsBusy = false;
            // A new event replaces the old one so a late callback cannot signal the next request's
            // wait.
            _waitRequest = new ManualResetEvent(false);
        }
	}

}
