/*
 * Describes one request for the executer, with subclasses overriding the URL, body, method,
 * content type and extra headers. Each of these is marked JsonIgnore, so they stay out of JSON
 * built from a subclass.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace HttpServiceStack.Request
{
    public abstract class HttpRequest
    {
        /// <summary>
        /// Alias names share their verb's value, and that value indexes the executer's verb list.
        /// </summary>
        public enum HttpMethod
        {
            GET,
            POST,
            PUT,
            PATCH,
            DELETE,
            Get = GET,
            Post = POST,
            Put = PUT,
            Delete = DELETE,
            HttpGet = GET,
            HttpPost = POST
        }

        protected HttpRequest()
        {
        }

        [JsonIgnore]
        public virtual string Url { get; }

        [JsonIgnore]
        public virtual byte[] Body { get; }

        [JsonIgnore] 
        public virtual HttpMethod HttpMethodType { get; }

        [JsonIgnore]
        public virtual string ContentType { get; }

        [JsonIgnore]
        public virtual Dictionary<string, string> CustomHeaders { get; }
      
        [JsonIgnore]
        public virtual string Id { get; }
    }
}
