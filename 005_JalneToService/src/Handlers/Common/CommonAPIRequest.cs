/*
 * Builds unauthenticated requests to any endpoint under the customer path, with the method chosen
 * by the caller. One of three constructors supplies either a body object or a list of query
 * parameters. Url appends URL-encoded parameters when there are any. Body serializes the body
 * object to UTF-8 JSON only for POST and caches the bytes; ContentType follows the same POST rule.
 */
using System.Text;
using HttpServiceStack.Request;
using System;
using System.Collections.Generic;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Common
{
    public class CommonAPIRequest : HttpRequest
    {
        string _EndPoint;
        HttpRequest.HttpMethod _Method;
        byte[] _body = null;
        object _bodyContent = null;
        /// <summary>
        /// Starts as an empty list; the parameters constructor may replace it with null, which Url
        /// treats the same as empty.
        /// </summary>
        List<RequestParameter> _parameters = new List<RequestParameter>();

        public CommonAPIRequest(string endpoint, HttpRequest.HttpMethod method)
        {
            this._EndPoint = endpoint;
            this._Method = method;
        }

        public CommonAPIRequest(string endpoint, HttpRequest.HttpMethod method, object bodyContent)
        {
            this._EndPoint = endpoint;
            this._Method = method;
            this._bodyContent = bodyContent;
        }

        public CommonAPIRequest(string endpoint, HttpRequest.HttpMethod method, List<RequestParameter> parameters)
        {
            this._EndPoint = endpoint;
            this._Method = method;
            this._parameters = parameters;
        }

        public override string Url
        {
            get
            {
                // With no parameters, the URL is just the customer path plus the endpoint, with no
                // trailing question mark.
                if (_parameters == null || _parameters.Count == 0)
                {
                    return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, "customer", this._EndPoint);
                }
                else
                {
                    var uri = string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, "customer", this._EndPoint);
                    uri = string.Format("{0}?", uri);
                    foreach (var p in _parameters)
                    {
                        // Names and values are URL encoded, so "&", "=" or spaces stay inside their value.
                        uri = string.Format("{0}{1}={2}&", uri, Uri.EscapeDataString(string.Format("{0}", p.ParameterName)), Uri.EscapeDataString(string.Format("{0}", p.ParameterValue)));
                    }
                    // This drops the trailing ampersand left by the loop. For example, parameters
                    // a=1 and b="x y" give "...?a=1&b=x%20y".
                    uri = uri.Substring(0, uri.Length - 1);
                    return uri;
                }
            }
        }

        public override HttpRequest.HttpMethod HttpMethodType
        {
            get { return this._Method; }
        }

        public override byte[] Body
        {
            get
            {
                // Only POST sends a body, so a body object given with GET or any other method is
                // ignored.
                if(_Method == HttpMethod.POST)
                {
                    if (_body == null)
                    {
                        // If _bodyContent is null, the serializer's output for null is what gets
                        // sent. The bytes are then reused on later reads.
                        _body = Encoding.UTF8.GetBytes(Utility.Serializer.SerializeObject(_bodyContent));
                    }
                    return _body;
                }
                else
                {
                    return null;
                }
            }
        }

        public override string ContentType
        {
            get
            {
                // Non-POST requests report an empty content type, matching their null body.
                if (_Method == HttpMethod.POST)
                {
                    return "application/json";
                }
                return String.Empty;
            }
        }
    }
}
