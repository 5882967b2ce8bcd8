/*
 * Builds authenticated requests to any endpoint under the customer path, adding a bearer
 * Authorization header. Constructors take a resource name and method, plus either a body object or
 * a list of query parameters. Url appends the parameters as name=value pairs, and for POST only,
 * Body serializes the body object to UTF-8 JSON once and caches it. It mirrors CommonAPIRequest,
 * but parameter names and values are inserted as their plain string form.
 */
using System.Text;
using HttpServiceStack.Request;
using System;
using System.Collections.Generic;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Common
{
    public class DefaultCustomerAPIRequest : UserAuthenticationServiceRequest
    {
        string _EndPoint;
        HttpRequest.HttpMethod _Method;
        byte[] _body = null;
        object _bodyContent = null;
        /// <summary>
        /// Empty by default; the parameters constructor can set it to null, and Url handles null
        /// like an empty list.
        /// </summary>
        List<RequestParameter> _parameters = new List<RequestParameter>();

        public DefaultCustomerAPIRequest(string resource, HttpRequest.HttpMethod httpMethod)
        {
            this._EndPoint = resource;
            this._Method = httpMethod;
        }

        public DefaultCustomerAPIRequest(string resource, HttpRequest.HttpMethod httpMethod, object requestBodyObject)
        {
            this._EndPoint = resource;
            this._Method = httpMethod;
            this._bodyContent = requestBodyObject;
        }

        public DefaultCustomerAPIRequest(string resource, HttpRequest.HttpMethod httpMethod, List<RequestParameter> parameters)
        {
            this._EndPoint = resource;
            this._Method = httpMethod;
            this._parameters = parameters;
        }

        public override string Url
        {
            get
            {
                if (_parameters == null || _parameters.Count == 0)
                {
                    // Without parameters the URL ends at the resource, with no question mark.
                    return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, "customer", this._EndPoint);
                }
                else
                {
                    var uri = string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, "customer", this._EndPoint);
                    uri = string.Format("{0}?", uri);
                    foreach (var p in _parameters)
                    {
                        // Names and values are formatted with their ToString form as given. For
                        // example, id=5 and page=2 build "...?id=5&page=2&" before the trim below.
                        uri = string.Format("{0}{1}={2}&", uri, p.ParameterName, p.ParameterValue);
                    }
                    // Removes the final ampersand, so the URL ends after the last value.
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
                // The body is built only for POST; other methods return null even if a body object
                // was passed.
                if (_Method == HttpMethod.POST)
                {
                    if (_body == null)
                    {
                        // Serialization runs once; later reads return the cached bytes.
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
                if (_Method == HttpMethod.POST)
                {
                    return "application/json";
                }
                // An empty content type accompanies the null body of non-POST requests.
                return String.Empty;
            }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // The header is rebuilt on each read and uses the current AccessToken.
                dictionary.Add("Authorization", "bearer " + this.AccessToken);
                return dictionary;
            }
        }
    }
}
