/*
 * Receives a request's outcome from the executer in this order: status and headers, body chunks if
 * ProcessResponse returns true, any errors, and then ResponseFinished builds the result.
 */
using System.Collections.Generic;
using HttpServiceStack.Executer;

namespace HttpServiceStack.Request
{
    public abstract class HttpResponseHandler
    {
        protected HttpResponseHandler()
        {
        }

        public abstract bool ProcessResponse(int statusCode, Dictionary<string, string> dictHeaders);

        public abstract int ProcessData(byte[] data);

        public abstract void ProcessError(int code, string error);

        public abstract HttpRequestCallResult ResponseFinished();
    }
}
