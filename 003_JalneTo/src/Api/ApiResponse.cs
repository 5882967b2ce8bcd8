/*
 * Carries a request outcome as a success flag, an untyped data payload and an optional nested
 * Error holding a message and a code. CreateFailedResponse wraps a message in a new Error whose
 * errorCode stays 0, while CreateSuccessResponse leaves error null.
 */
namespace JalneTo.Api
{
    public class ApiResponse
    {
        public bool success { get; set; }
        public object data { get; set; }
        public Error error { get; set; }
        /// <summary>
        /// Sets only success; data and error keep their default null.
        /// </summary>
        public ApiResponse(bool status)
        {
            success = status;
        }
        public ApiResponse()
        {
            success = false;
            data = null;
            error = null;
        }

        public ApiResponse(bool success, object data, Error error)
        {
            this.success = success;
            this.data = data;
            this.error = error;
        }

        internal static ApiResponse CreateFailedResponse(object data, string errorMessage)
        {
            return new ApiResponse(false, data, new Error(errorMessage));
        }

        public static ApiResponse CreateSuccessResponse(object data)
        {
            return new ApiResponse(true, data, null);
        }

        public class Error
        {
            public string message { get; set; }
            public int errorCode { get; set; }
            public Error(string message)
            {
                this.message = message;
            }
        }
    }
}
