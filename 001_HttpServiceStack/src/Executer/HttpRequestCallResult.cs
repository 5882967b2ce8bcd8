using System;

namespace HttpServiceStack.Executer
{
    public class HttpRequestCallResult
    {
        public enum ErrorCodeEnum
        {
            RECONNECT = HttpRequestExecuter.SESSION_EXPIRED_ERROR_CODE
        }

        #region

        /// <summary>
        /// Always returns true, whatever the call's outcome.
        /// </summary>
        public bool IsAPISuccessful()
        {
            return true;
        }

        /// <summary>
        /// Only ErrorCode decides success; ErrorDetails is not consulted.
        /// </summary>
        public bool IsSuccess()
        {
            return ErrorCode == 0;
        }

        #endregion

        #region properties

        // Any properties that you want to send back to the caller.
        public object Result { get; set; }

        // Error code, 0 for No Error.
        public int ErrorCode { get; set; }

        // Error Details if any
        public string ErrorDetails { get; set; }

        // Start Time
        public DateTime RequestStartTime { get; set; }

        // Time that the response is finished.
        public DateTime ResponseFinishTime { get; set; }

        #endregion
    }
}
