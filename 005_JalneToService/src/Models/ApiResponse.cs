/*
 * Carries a call outcome as a success flag, an untyped data payload and an optional Error. The
 * static factories pair false with an Error that holds the message, and true with a null error.
 */
namespace JalneTo.Service.Models
{
    public class ApiResponse
    {
        public bool success { get; set; }
        public object data { get; set; }
        public Error error { get; set; }

        /// <summary>
        /// Sets only the flag, so data and error stay null.
        /// </summary>
        public ApiResponse(bool status)
        {
            this.success = status;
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

        /// <summary>
        /// Being internal, this is callable only inside this assembly. errorCode stays 0 because
        /// the Error constructor sets only the message.
        /// </summary>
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
