/*
 * Shared string constants for HTTP header names, media types, the bearer scheme word and a generic
 * retry message. Being const, their values are copied into compiled callers.
 */
using System;

namespace JalneTo.Service.Utility
{
    public class ServiceConstants
    {
        public const string CONTENT_LENGTH = "Content-Length";
        public const string CONTENT_TYPE = "Content-Type";

        public const string APPLICATION_JSON = "application/json";
        public const string APPLICATION_XML = "application/xml";

        public const string AUTHORIZATION = "Authorization";
        public const string BEARER = "bearer";

        public const string ERROR_IN_PROCESSING_REQUEST_PLEASE_TRY_AGAIN = "Error in processing request. Please try again!";
    }
}
