/*
 * Generic response shape whose JsonProperty attributes map the JSON keys success, error and data,
 * plus message and errorCode inside error, onto these properties, with Data typed by T.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models
{
    public class BaseResponse<T>
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("error")]
        public ErrorDetails Error { get; set; }
        [JsonProperty("data")]
        public T Data { get; set; }
    }

    public class ErrorDetails
    {
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("errorCode")]

        public int ErrorCode { get; set; }
    }
}
