/*
 * Base request that exposes the current session's access token, fetched and waited on
 * synchronously on every read.
 */
using HttpServiceStack.Request;
using SessionRepository;

namespace JalneTo.Service.Handlers.Base
{
    public class UserAuthenticationServiceRequest : HttpRequest
    {
        public string AccessToken
        {
            get { return UserSessionRepository.GetCurrentSession().Result.AccessToken; }
        }
    }
}
