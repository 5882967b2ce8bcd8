/*
 * Builds an authenticated POST to the mobile EnableDisablePaperless endpoint. The EnablePaperless
 * model, serialized to UTF-8 JSON, is the body, and the access token goes in a bearer
 * Authorization header.
 */
using HttpServiceStack.Request;
using System.Text;

using System.Collections.Generic;
using JalneTo.Service.Models;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Handlers.Base;
using JalneTo.Service.Utility;

namespace JalneTo.Service.Handlers.Accounts
{
    public class EnablePaperlessRequest : UserAuthenticationServiceRequest
    {
        #region Private Fields

        private byte[] _body;

        #endregion

        #region Constructor

        public EnablePaperlessRequest()
        {
            // Preset to an empty model so that callers only set its fields.
            EnablePaperless = new EnablePaperless();
        }

        #endregion

        #region Public Properties

        public override string Url
        {
            get
            {
                return string.Format("{0}://{1}/{2}/{3}", ServiceEndpoints.SCHEME, ServiceEndpoints.DOMAIN,
                    "mobile", "EnableDisablePaperless");
            }
        }

        public override HttpMethod HttpMethodType
        {
            get { return HttpMethod.POST; }
        }

        public override string ContentType
        {
            get
            {
                return "application/json";
            }
        }

        public override byte[] Body
        {
            get
            {
                // Serialized on first read and cached in _body, so later changes to
                // EnablePaperless are not reflected in what is sent.
                if (_body == null)
                {
                    _body = Encoding.UTF8.GetBytes(Serializer.SerializeObject(EnablePaperless));
                }

                return _body;
            }
        }

        public override Dictionary<string, string> CustomHeaders
        {
            get
            {
                // A new dictionary is built each time, so the header follows the current
                // AccessToken.
                var headers = new Dictionary<string, string>();
                headers.Add("Authorization", "bearer " + AccessToken);
                return headers;
            }
        }

        public EnablePaperless EnablePaperless { get; set; }

        #endregion
    }
}
