// Stands in for the company's mobile API: an ASP.NET Core host serving every endpoint the app calls
// under /v8, each reply in the envelope {success, data, error{message, errorCode}}.
// Run: dotnet run --project stubs/ApiServer [-- --urls http://127.0.0.1:5080] [--AppVersion 1.0.0]
// Tests: using var api = MobileApi.Start("http://127.0.0.1:0"); then api.ApiUrl, api.State.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using JalneTo.Stubs.ApiServer;

var api = MobileApi.Start(args);
api.WaitForShutdown();

namespace JalneTo.Stubs.ApiServer
{
    public sealed partial class MobileApi : IDisposable
    {
        static readonly JsonSerializerOptions ReplyOptions = new()
        {
            PropertyNamingPolicy = null,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        readonly WebApplication _app;

        /// <summary>Everything the server holds; lock it while reading from another thread.</summary>
        public ServerState State { get; }
        /// <summary>The address the server listens on, e.g. http://127.0.0.1:5080.</summary>
        public string Url { get; }
        /// <summary>The base URL for JALNETO_API_URL, e.g. http://127.0.0.1:5080/v8.</summary>
        public string ApiUrl => Url + "/v8";

        /// <summary>Starts the server on the given URL (port 0 picks a free port).</summary>
        public static MobileApi Start(string url) => Start(new[] { "--urls", url });

        /// <summary>Starts with command-line arguments; without --urls it listens on http://127.0.0.1:5080.</summary>
        public static MobileApi Start(string[] args) =>
            new MobileApi(args.Any(a => a.StartsWith("--urls")) ? args : args.Concat(new[] { "--urls", "http://127.0.0.1:5080" }).ToArray());

        MobileApi(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ApplicationName = typeof(MobileApi).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            _app = builder.Build();
            State = new ServerState(Path.Combine(AppContext.BaseDirectory, "catalogue.json"));
            if (builder.Configuration["AppVersion"] is string version) State.CurrentAppVersion = version;
            MapCustomer();
            MapAccounts();
            MapPayments();
            MapAutopays();
            MapWallet();
            _app.MapFallback(http => Write(http, 404, new { success = false, error = new { message = "Unknown endpoint " + http.Request.Path, errorCode = 404 } }));
            _app.StartAsync().GetAwaiter().GetResult();
            Url = _app.Urls.First().TrimEnd('/');
            Console.WriteLine($"ApiServer listening on {ApiUrl}");
        }

        public void WaitForShutdown() => _app.WaitForShutdown();

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
        }

        void Get(string path, Func<Req, object> handler, bool auth = true) => Map("GET", path, handler, auth);
        void Post(string path, Func<Req, object> handler, bool auth = true) => Map("POST", path, handler, auth);
        void Delete(string path, Func<Req, object> handler, bool auth = true) => Map("DELETE", path, handler, auth);

        /// <summary>Routes are matched case-insensitively, so "customer/login" also serves "customer/Login".</summary>
        void Map(string method, string path, Func<Req, object> handler, bool auth)
        {
            _app.MapMethods("/v8/" + path, new[] { method }, async (HttpContext http) =>
            {
                var text = await new StreamReader(http.Request.Body).ReadToEndAsync();
                int status = 200;
                string json;
                lock (State)
                {
                    object reply;
                    try
                    {
                        var req = new Req(http, text);
                        if (auth) req.User = Authenticate(http);
                        reply = new { success = true, data = handler(req) };
                    }
                    catch (ApiError e)
                    {
                        status = e.HttpStatus;
                        reply = new { success = false, error = new { message = e.Message, errorCode = e.Code } };
                    }
                    json = JsonSerializer.Serialize(reply, ReplyOptions);
                }
                http.Response.StatusCode = status;
                http.Response.ContentType = "application/json; charset=utf-8";
                await http.Response.WriteAsync(json);
            });
        }

        static Task Write(HttpContext http, int status, object reply)
        {
            http.Response.StatusCode = status;
            http.Response.ContentType = "application/json; charset=utf-8";
            return http.Response.WriteAsync(JsonSerializer.Serialize(reply, ReplyOptions));
        }

        /// <summary>A missing, unknown or expired bearer token: HTTP 401 with errorCode 1 (session expired).</summary>
        User Authenticate(HttpContext http)
        {
            var header = http.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
            var session = State.Sessions.FirstOrDefault(s => s.AccessToken == token && !s.Revoked);
            if (session == null || session.ExpiresUtc <= DateTime.UtcNow)
                throw new ApiError(1, "Your session has expired. Please log in again.", 401);
            return session.User;
        }

        static object SessionReply(Session session, bool isTempLogin) => new
        {
            token = new { access_token = session.AccessToken, refresh_token = session.RefreshToken, expires_in = new DateTimeOffset(session.ExpiresUtc).ToUnixTimeSeconds() },
            is_temp_login = isTempLogin,
        };
    }

    /// <summary>One request: query values, the JSON body (names matched case-insensitively) and the caller.</summary>
    public sealed class Req
    {
        readonly HttpContext _http;
        public JsonObject Body { get; }
        public User User { get; set; }

        public Req(HttpContext http, string body)
        {
            _http = http;
            if (string.IsNullOrWhiteSpace(body)) return;
            var options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
            try
            {
                var node = JsonNode.Parse(body, options);
                // A body sent as a JSON string holding JSON is read one level down.
                if (node is JsonValue v && v.TryGetValue<string>(out var inner)) node = JsonNode.Parse(inner, options);
                Body = node as JsonObject;
            }
            catch (JsonException)
            {
                throw new ApiError(400, "The request body is not valid JSON.");
            }
        }

        public string Query(string name) => _http.Request.Query[name].FirstOrDefault();
        public string Str(string name) => Text(Body?[name]);
        public JsonObject Obj(string name) => Body?[name] as JsonObject;
        public long Long(string name) => ToLong(Str(name));
        public decimal Money(string name) => decimal.TryParse(Str(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var m) ? Math.Round(m, 2) : 0;
        public bool Bool(string name) => bool.TryParse(Str(name), out var b) && b;
        public DateTime? Date(string name) => ToDate(Str(name));
        public string BaseUrl => $"{_http.Request.Scheme}://{_http.Request.Host}/v8";

        public static string Text(JsonNode node) => node is JsonValue v ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString()) : null;
        public static long ToLong(string s) => long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : 0;
        public static DateTime? ToDate(string s) => DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;
    }
}
