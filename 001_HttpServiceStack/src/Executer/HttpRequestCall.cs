/*
 * Pairs a request with the handler that receives its outcome, and holds the HTTP status code that
 * the executer records once a response arrives.
 */
using HttpServiceStack.Request;

namespace HttpServiceStack.Executer
{
	public class HttpRequestCall
	{
        public HttpRequestCall(HttpRequest serviceRequest, HttpResponseHandler responseHandler)
        {
            HttpRequest = serviceRequest;
            HttpResponseHandler = responseHandler;
        }

		public HttpRequest HttpRequest { get; set;}

		public HttpResponseHandler HttpResponseHandler { get; set; }

	    public int StatusCode { get; set; }
	}
}
