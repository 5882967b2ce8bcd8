/*
 * Runs an authenticated HTTP call. TaskFunction checks the stored session, refreshes an expired
 * token, then builds and sends the request. A 401 reply triggers one refresh and one resend with a
 * fresh response handler. A single static semaphore, shared by every instance, serializes session
 * checks and token refreshes. Refreshes go through a separate HttpRequestExecuter, and each new
 * session is saved to UserSessionRepository. A final ErrorCode of 1 logs the user out.
 */
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using Newtonsoft.Json;
using SessionRepository;
using JalneTo.Service.Handlers.Authentication;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Utility;
using JalneTo.Service.Models.Authentication;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace JalneTo.Service
{
    public class UserServiceRequestExecuter : HttpRequestExecuter
    {
        private static object _taskCreationLock = new object();

        /// <summary>
        /// Initial and maximum count of 1 make this a process-wide mutex over session checks and
        /// refreshes. SemaphoreSlim is not reentrant, so no code path may wait on it twice without
        /// releasing in between.
        /// </summary>
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1,1);


        /// <summary>
        /// The body runs inside Task.Run, so its blocking Wait, .Result and GetResult calls occupy
        /// a thread-pool thread rather than the caller's thread.
        /// </summary>
        protected override async Task<HttpRequestCallResult> TaskFunction()
        {
            HttpRequestCallResult result = null;

            await Task.Run(() =>
            {
                // Blocks until no other session check or refresh holds the semaphore.
                semaphoreSlim.Wait();

                var currentSession = UserSessionRepository.GetCurrentSession().Result;

                // Without a stored session the API is never called and RECONNECT is returned.
                if (currentSession == null)
                {
                    semaphoreSlim.Release();
                    result = new HttpRequestCallResult()
                    {
                        ErrorCode = (int)HttpRequestCallResult.ErrorCodeEnum.RECONNECT
                    };
                }
                else if (currentSession.IsTokenExpired())
                {
                    // Released before refreshing because RefreshTokenAsync waits on this same
                    // semaphore; holding it here would block that wait forever.
                    semaphoreSlim.Release();
                    // On success result stays null, so the request is still sent below.
                    if (!RefreshTokenAsync(currentSession).GetAwaiter().GetResult())
                    {
                        result = new HttpRequestCallResult()
                        {
                            ErrorCode = (int)HttpRequestCallResult.ErrorCodeEnum.RECONNECT
                        };
                    }
                }
                else
                {
                    semaphoreSlim.Release();
                }

                // Result is null only when the session was valid or its refresh succeeded.
                if (result == null)
                {
                    result = CreateRequestAndCallAPI();
                }
            });

            // This applies whichever path produced the result, including a RECONNECT from an
            // earlier step.
            if (result != null && result.ErrorCode == 1)
            {
                UserSessionRepository.LogOut();
            }
            return result;
        }

        private HttpRequestCallResult CreateRequestAndCallAPI()
        {
            CreateRequest();
            CallAPI();

            // At most one retry: the token is refreshed using the session as stored now.
            if (_httpRequestCall.StatusCode == (int)System.Net.HttpStatusCode.Unauthorized)
            {
                var currentSession = UserSessionRepository.GetCurrentSession().Result;

                if (this.RefreshTokenAsync(currentSession).GetAwaiter().GetResult())
                {
                    // Creates a new instance of the same handler type through its parameterless
                    // constructor, so the resend is handled by an object that never saw the first
                    // response.
                    _httpRequestCall.HttpResponseHandler = (HttpResponseHandler)Activator.CreateInstance(_httpRequestCall.HttpResponseHandler.GetType());
                    CreateRequest();
                    CallAPI();
                }
                else
                {
                    // The 401 response is not processed; RECONNECT is returned instead.
                    return new HttpRequestCallResult() { ErrorCode = (int)HttpRequestCallResult.ErrorCodeEnum.RECONNECT };
                }
            }

            // After a resend, its response is processed whatever its status, even another 401.
            return ProcessAPIResponseFinish();
        }

        private async Task<bool> RenewSessionAsync()
        {
            bool renewed = false;
            await semaphoreSlim.WaitAsync();
            try
            {
                RenewCredentials credentials = await UserSessionRepository.GetRenewCredentials();
                if (credentials != null && !string.IsNullOrEmpty(credentials.Email) && !string.IsNullOrEmpty(credentials.Password))
                {
                    if (await this.CallRenewAPIAsync(credentials.Email, credentials.Password))
                    {
                        renewed = true;
                    }
                }

                return renewed;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        private async Task<bool> CallRenewAPIAsync(string userName, string password)
        {
            try
            {
                Login login = new Login();
                login.Email = userName;
                login.Password = password;
                DefaultCustomerAPIRequest request = new DefaultCustomerAPIRequest("Login", HttpRequest.HttpMethod.POST, login);
                HttpRequestCallResult result = await new HttpRequestExecuter().MakeRequest(new HttpRequestCall(request, new LoginResponseHandler()));

                if (result != null && result.IsSuccess())
                {
                    Models.Authentication.Session session = result.Result as Models.Authentication.Session;
                    if (!string.IsNullOrEmpty(session.Token.AccessToken))
                    {
                        SaveNewToken(session.ToSessionModel(userName));

                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns false without any network call when the email, access token or refresh token is
        /// empty, and on any exception. The semaphore is always released in finally. Callers must
        /// not already hold it.
        /// </summary>
        public async Task<bool> RefreshTokenAsync(UserSessionModel currentSession)
        {
            bool renewed = false;
            await semaphoreSlim.WaitAsync();
            try
            {
                if (currentSession != null && !string.IsNullOrEmpty(currentSession.Email) && !string.IsNullOrEmpty(currentSession.AccessToken) && !string.IsNullOrEmpty(currentSession.RefreshToken))
                {
                    // Another caller may have refreshed while this one waited for the semaphore.
                    var latestSession = await UserSessionRepository.GetCurrentSession();
                    // Example: two requests fail with token A. The first refreshes and stores
                    // token B. The second then sees B, which differs from A and is unexpired, and
                    // returns true without calling the API again.
                    if (latestSession != null && latestSession.AccessToken != currentSession.AccessToken && !latestSession.IsTokenExpired())
                    {
                        renewed = true;
                    }
                    else if (await this.CallRefreshTokenAPIAsync(currentSession.AccessToken, currentSession.RefreshToken, currentSession.Email))
                    {
                        renewed = true;
                    }
                }

                return renewed;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Success needs a non-null result that reports success and a session with a non-empty
        /// access token. That session is then saved under the given email. If the result is not a
        /// Session, the null dereference is caught and false is returned.
        /// </summary>
        private async Task<bool> CallRefreshTokenAPIAsync(string token, string refreshToken, string email)
        {
            try
            {
                RefreshTokenRequest request = new RefreshTokenRequest();
                request.Email = email;
                request.Token = token;
                request.RefreshToken = refreshToken;
                HttpRequestCallResult result = await new HttpRequestExecuter().MakeRequest(new HttpRequestCall(request, new LoginResponseHandler()));

                if (result != null && result.IsSuccess())
                {
                    Models.Authentication.Session session = result.Result as Models.Authentication.Session;
                    if (!string.IsNullOrEmpty(session.Token.AccessToken))
                    {
                        SaveNewToken(session.ToSessionModel(email));

                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        private void SaveNewToken(UserSessionModel newSession)
        {
            UserSessionRepository.SaveSession(newSession);
        }
    }
}
