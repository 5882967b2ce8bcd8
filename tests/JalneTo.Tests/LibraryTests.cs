/*
 * Tests the HTTP request executers and the session store against a local Listener. The Listener
 * records each incoming request and replies with a fixed status and body. Most tests first call
 * SignIn, which replaces any session left by an earlier test with a known token pair, so the
 * Authorization header and the refresh behaviour are predictable. The assertions check the
 * results' success flag, result, error code and error details, along with the recorded request
 * lines. The last test checks what each clear call keeps of the stored session.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using JalneTo.Service;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models.Accounts;
using SessionRepository;
using Xamarin.Forms;
using Xunit;

namespace JalneTo.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Clears the stored session before saving one with access token "old" and refresh token
        /// "r1". The expiry argument controls whether a later call refreshes first; 100 seconds
        /// ahead is enough to trigger a refresh in ExpiredTokenIsRefreshedBeforeTheCall.
        /// </summary>
        static async Task SignIn(DateTime expires)
        {
            UserSessionRepository.ClearSession();
            await UserSessionRepository.SaveSession(new UserSessionModel { Email = "ann@example.com", AccessToken = "old", RefreshToken = "r1", ExpriresAtUTC = expires });
        }

        [Fact]
        public async Task ExecuterReadsSuccessErrorAndStatus()
        {
            await SignIn(DateTime.UtcNow.AddHours(1));
            var seen = new List<string>();
            // Each request is recorded as method, path with query, Authorization header, content
            // type and body, so the final asserts can check exactly what the executer sent. Any
            // path not listed gets status 500 with an empty body.
            using var listener = new Listener((request, body) =>
            {
                seen.Add($"{request.HttpMethod} {request.Url.PathAndQuery} {request.Headers["Authorization"]} {request.ContentType} {body}");
                return request.Url.AbsolutePath switch
                {
                    "/v8/mobile/SearchBillers" => (200, "{\"success\":true,\"data\":[{\"entityId\":7,\"name\":\"City Water\"}]}"),
                    "/v8/mobile/LocateAccount" => (200, "{\"success\":false,\"error\":{\"message\":\"Account not found\",\"errorCode\":404}}"),
                    _ => (500, "")
                };
            });

            // For a GET, the searchText parameter goes into the query string and no content type
            // or body is sent, as the first recorded line shows.
            var found = await new HttpRequestExecuter().MakeRequest(new HttpRequestCall(
                new DefaultMobileAPIRequest("SearchBillers", HttpRequest.HttpMethod.Get, new List<JalneTo.Service.Utility.RequestParameter> { new JalneTo.Service.Utility.RequestParameter("searchText", "Water") }),
                new CommonResponseHandler<List<Entity>>()));
            Assert.True(found.IsSuccess());
            Assert.Equal("City Water", Assert.Single((List<Entity>)found.Result).Name);

            // An HTTP 200 whose JSON says success false still fails. The error code 404 and the
            // message come from the payload's error object, so a failed payload is reported like
            // an HTTP error.
            var missing = await new HttpRequestExecuter().MakeRequest(new HttpRequestCall(
                new DefaultMobileAPIRequest("LocateAccount", HttpRequest.HttpMethod.Post, new { account_num = "1" }),
                new CommonResponseHandler<object>()));
            Assert.Equal(404, missing.ErrorCode);
            Assert.Equal("Account not found", missing.ErrorDetails);

            // With an empty body under the catch-all 500, the HTTP status itself becomes the error
            // code.
            var broken = await new HttpRequestExecuter().MakeRequest(new HttpRequestCall(
                new DefaultMobileAPIRequest("Accounts", HttpRequest.HttpMethod.GET), new CommonResponseHandler<object>()));
            Assert.Equal(500, broken.ErrorCode);

            // The two trailing spaces are the empty content type and empty body of the GET.
            // "bearer old" comes from the session saved by SignIn.
            Assert.Equal("GET /v8/mobile/SearchBillers?searchText=Water bearer old  ", seen[0]);
            // The anonymous object is serialized as the JSON body and sent with the
            // application/json content type.
            Assert.Equal("POST /v8/mobile/LocateAccount bearer old application/json {\"account_num\":\"1\"}", seen[1]);
        }

        [Fact]
        public async Task RequestMadeWhileBusyLeavesTheRunningOneAlone()
        {
            await SignIn(DateTime.UtcNow.AddHours(1));
            // Every answer is delayed half a second so the first request is still running when the
            // second one starts.
            using var listener = new Listener((request, body) =>
            {
                Thread.Sleep(500);
                return (200, "{\"success\":true,\"data\":\"first\"}");
            });
            var executer = new HttpRequestExecuter();

            // Not awaited, so this call is still in flight on the same executer when the second
            // call is made.
            var first = executer.MakeRequest(new HttpRequestCall(new DefaultMobileAPIRequest("Accounts", HttpRequest.HttpMethod.Get), new CommonResponseHandler<string>()));
            var second = await executer.MakeRequest(new HttpRequestCall(new DefaultMobileAPIRequest("Accounts", HttpRequest.HttpMethod.Get), new CommonResponseHandler<string>()));

            // The overlapping call comes back at once with the API exception code. The first call
            // must still finish within ten seconds and carry the server's data.
            Assert.Equal(HttpRequestExecuter.API_EXCEPTION_ERROR_CODE, second.ErrorCode);
            Assert.Same(first, await Task.WhenAny(first, Task.Delay(10000)));
            Assert.Equal("first", (await first).Result);
        }

        [Fact]
        public async Task ServerThatNeverAnswersEndsInAnError()
        {
            await SignIn(DateTime.UtcNow.AddHours(1));
            // The handler blocks for up to 45 seconds, but the call must end on its own within 40.
            // The executer therefore has to give up before the server answers.
            using var answer = new ManualResetEventSlim();
            using var listener = new Listener((request, body) =>
            {
                answer.Wait(TimeSpan.FromSeconds(45));
                return (200, "");
            });

            var call = new HttpRequestExecuter().MakeRequest(new HttpRequestCall(new DefaultMobileAPIRequest("Accounts", HttpRequest.HttpMethod.Get), new CommonResponseHandler<string>()));
            var done = await Task.WhenAny(call, Task.Delay(40000));
            // Releases the handler that is still waiting, whichever task won the race.
            answer.Set();

            Assert.Same(call, done);
            Assert.Equal(HttpRequestExecuter.API_EXCEPTION_ERROR_CODE, (await call).ErrorCode);
        }

        [Fact]
        public async Task NoSessionGivesReconnectAndLogout()
        {
            // With no session saved, the user-service executer has nothing to authorize with. A
            // fresh subscriber object lets the finally block remove exactly this handler, so later
            // tests don't see it.
            UserSessionRepository.ClearSession();
            var loggedOut = false;
            var subscriber = new object();
            MessagingCenter.Subscribe<string>(subscriber, "Logout", _ => loggedOut = true);
            try
            {
                var result = await new UserServiceRequestExecuter().MakeRequest(new HttpRequestCall(
                    new DefaultMobileAPIRequest("Accounts", HttpRequest.HttpMethod.Get), new CommonResponseHandler<object>()));
                // A missing session is reported with the RECONNECT code and also broadcasts the
                // Logout message.
                Assert.Equal((int)HttpRequestCallResult.ErrorCodeEnum.RECONNECT, result.ErrorCode);
                Assert.True(loggedOut);
            }
            finally
            {
                MessagingCenter.Unsubscribe<string>(subscriber, "Logout");
            }
        }

        [Fact]
        public async Task ExpiredTokenIsRefreshedBeforeTheCall()
        {
            // The token has 100 seconds left, yet the executer still refreshes it before the real
            // call, as the recorded order shows.
            await SignIn(DateTime.UtcNow.AddSeconds(100));
            var seen = new List<string>();
            // expires_in is sent as Unix seconds one hour ahead, which leaves the stored session
            // not expired afterwards.
            var expires = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();
            using var listener = new Listener((request, body) =>
            {
                seen.Add(request.Url.PathAndQuery + " " + request.Headers["Authorization"]);
                return request.Url.AbsolutePath == "/v8/customer/RefreshToken"
                    ? (200, "{\"success\":true,\"data\":{\"token\":{\"access_token\":\"new\",\"refresh_token\":\"r2\",\"expires_in\":" + expires + "}}}")
                    : (200, "{\"success\":true,\"data\":\"ok\"}");
            });

            var result = await new UserServiceRequestExecuter().MakeRequest(new HttpRequestCall(
                new DefaultMobileAPIRequest("Accounts", HttpRequest.HttpMethod.Get), new CommonResponseHandler<string>()));

            Assert.True(result.IsSuccess());
            // The refresh call carries the old token pair in its query and no Authorization
            // header, hence the trailing space. The real call then uses the new access token.
            Assert.Equal(new[] { "/v8/customer/RefreshToken?token=old&refreshToken=r1 ", "/v8/mobile/Accounts bearer new" }, seen);
            var session = await UserSessionRepository.GetCurrentSession();
            Assert.Equal("r2", session.RefreshToken);
            Assert.False(session.IsTokenExpired());
        }

        [Fact]
        public async Task SessionStoreKeepsAndClears()
        {
            await SignIn(DateTime.UtcNow.AddSeconds(200));
            UserSessionRepository.SaveRenewCredentials(new RenewCredentials { Email = "ann@example.com", Password = "Secret1!" });
            // ClearCurrentSession keeps the stored session. It comes back with the same access
            // token, locked and reporting an expired token, and the renew credentials stay
            // readable.
            UserSessionRepository.ClearCurrentSession();

            var session = await UserSessionRepository.GetCurrentSession();
            Assert.Equal("old", session.AccessToken);
            Assert.True(session.IsLocked());
            Assert.True(session.IsTokenExpired());
            Assert.Equal("Secret1!", (await UserSessionRepository.GetRenewCredentials()).Password);

            // ClearSession removes the session entirely. The renew credentials then come back as
            // an object with a null email, not as null.
            UserSessionRepository.ClearSession();
            Assert.Null(await UserSessionRepository.GetCurrentSession());
            Assert.Null((await UserSessionRepository.GetRenewCredentials()).Email);

            // A session without a refresh token is stored too.
            await UserSessionRepository.SaveSession(new UserSessionModel { Email = "ann@example.com", AccessToken = "bare" });
            UserSessionRepository.ClearCurrentSession();
            Assert.Equal("bare", (await UserSessionRepository.GetCurrentSession()).AccessToken);
        }
    }
}
