/*
 * Builds authenticated requests to a resource under the mobile path, or under a caller-named
 * controller. Five constructors combine a resource and method with an optional body object, query
 * parameters and controller. Url chooses the path segment, then appends parameters with
 * URL-encoded values. Body serializes the body object to UTF-8 JSON only for POST and caches it,
 * ContentType follows the same rule, and every request carries a bearer Authorization header.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Models;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Common
{
    public class DefaultMobileAPIRequest : UserAuthenticationServiceRequest
    {
        string _EndPoint;
        HttpServiceStack.Request.HttpRequest.HttpMethod _Method;
        byte[] _body = null;
        object _bodyContent = null;
        List<RequestParameter> _parameters = new List<RequestParameter>();
        /// <summary>
        /// An empty string means the mobile path is used; only the two controller-taking
        /// constructors change it.
        /// </summary>
        string _controller = string.Empty;

        public DefaultMobileAPIRequest(string resource, HttpServiceStack.Request.HttpRequest.HttpMethod httpMethod)
        {
            this._EndPoint = resource;
            this._Method = httpMethod;
        }

        public DefaultMobileAPIRequest(string resource, HttpServiceStack.Request.HttpRequest.HttpMethod httpMethod, object requestBodyObject)
        {
            this._EndPoint = resource;
            this._Method = httpMethod;
            this._bodyContent = requestBodyObject;
        }

        /// <summary>
        /// This is the only constructor that sets both a body and query parameters, so a POST built
        /// with it sends JSON and a query string together.
        /// </summary>
        public DefaultMobileAPIRequest(string resource, HttpServiceStack.Request.HttpRequest.HttpMethod httpMethod, object requestBodyObject, List<RequestParameter> parameters, string controller)
        {
            this._EndPoint = resource;
            this._Method = httpMethod;
            this._bodyContent = requestBodyObject;
            this._parameters = parameters;
            this._controller = controller;
        }

        public DefaultMobileAPIRequest(string resource, HttpServiceStack.Request.HttpRequest.HttpMethod httpMethod, List<RequestParameter> parameters)
        {
            this._EndPoint = resource;
            this._Method = httpMethod;
            this._parameters = parameters;
        }

        public DefaultMobileAPIRequest(string resource, HttpServiceStack.Request.HttpRequest.HttpMethod httpMethod, List<RequestParameter> parameters, string controller)
        {
            this._EndPoint = resource;
            this._Method = httpMethod;
            this._parameters = parameters;
            this._controller = controller;
        }

        public override string Url
        {
            get
            {
                if (_parameters == null || _parameters.Count == 0)
                {
                    // The controller replaces "mobile" only when it differs from string.Empty. For
                    // example, controller "wallet" with resource "Cards" gives ".../wallet/Cards".
                    return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, _controller == string.Empty ? "mobile" : this._controller, this._EndPoint);
                }
                else
                {
                    var uri = string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN, _controller == string.Empty ? "mobile" : this._controller, this._EndPoint);
                    uri = string.Format("{0}?", uri);
                    foreach (var p in _parameters)
                    {
                        // Values are URL-encoded; names are not.
                        uri = string.Format("{0}{1}={2}&", uri, p.ParameterName, Uri.EscapeDataString(Convert.ToString(p.ParameterValue) ?? string.Empty));
                    }
                    // Trims the trailing ampersand. For example, parameters id=7 and q="a b" end
                    // as "...?id=7&q=a%20b".
                    uri = uri.Substring(0, uri.Length - 1);
                    return uri;
                }
            }
        }

        public override HttpServiceStack.Request.HttpRequest.HttpMethod HttpMethodType
        {
            get { return this._Method; }
        }

        public override byte[] Body
        {
            get
            {
                // The body exists only for POST, and its bytes are built on the first read and
                // reused after that.
                if (_Method == HttpServiceStack.Request.HttpRequest.HttpMethod.POST)
                {
                    if (_body == null)
                    {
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
                if (_Method == HttpServiceStack.Request.HttpRequest.HttpMethod.POST)
                {
                    return "application/json";
                }
                // Non-POST requests return an empty content type, since they send no body.
                return String.Empty;
            }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // A new dictionary is created per read, so the AccessToken current at that time is
                // used.
                dictionary.Add("Authorization", "bearer " + this.AccessToken);
                return dictionary;
            }
        }
    }
}
