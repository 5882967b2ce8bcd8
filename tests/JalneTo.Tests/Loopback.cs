/*
 * Picks one free loopback port when the test assembly loads and points the app's API address at
 * it. Each test then answers the app's requests through a Listener bound to that port. Parallel
 * runs are disabled for the assembly, so at most one Listener holds the prefix at a time and tests
 * never share the static session state concurrently.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalneTo.Tests
{
    /// <summary>
    /// The app reads JALNETO_API_URL once, so every test of this process talks to one loopback address.
    /// </summary>
    public static class Loopback
    {
        public static int Port { get; private set; }
        public static string Root => $"http://127.0.0.1:{Port}/";

        [ModuleInitializer]
        internal static void Init()
        {
            // Port 0 makes the OS choose a free port. It is read and released at once so
            // HttpListener can bind it later.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            Port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            // The "v8" suffix is why the tests match paths such as "/v8/mobile/…".
            Environment.SetEnvironmentVariable("JALNETO_API_URL", Root + "v8");
        }
    }

    /// <summary>
    /// A loopback listener that answers each request through the test's own function.
    /// </summary>
    public sealed class Listener : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        public Listener(Func<HttpListenerRequest, string, (int status, string body)> answer)
        {
            _listener.Prefixes.Add(Loopback.Root);
            _listener.Start();
            // Requests are served one at a time, in arrival order, on a background task. Once
            // Dispose closes the listener, GetContextAsync throws and the catch ends the loop.
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); } catch { return; }
                    string body;
                    // The request body is read in full before the answer function runs, so the
                    // function receives it as a string.
                    using (var reader = new System.IO.StreamReader(context.Request.InputStream))
                        body = reader.ReadToEnd();
                    var (status, reply) = answer(context.Request, body);
                    context.Response.StatusCode = status;
                    // A null body from the answer function is sent as an empty response.
                    var bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => _listener.Close();
    }
}
