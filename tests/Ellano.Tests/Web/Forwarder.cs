/*
 * Exposes the in-memory test server on a real loopback URL. An HttpListener accepts each request,
 * replays it through the HttpClient given to the constructor, and copies back the status, content
 * type and body. The constructor starts the listener and a background accept loop that hands each
 * context to its own task, so requests are served concurrently. Only the method, path, query, body
 * and request content type are carried over. Dispose closes the listener.
 */
using System.Net;

namespace Ellano.Tests.Web
{
    /// <summary>Passes each HTTP request on 127.0.0.1 to the test server (no WebSockets, no server-sent events).</summary>
    internal sealed class Forwarder : IDisposable
    {
        private readonly HttpListener _listener = new();
        private readonly HttpClient _target;
        public string Url { get; }

        public Forwarder(HttpClient target)
        {
            _target = target;
            // Binding to port 0 makes the OS choose a free port; the port is read, then released
            // so the HttpListener can claim it.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _ = Task.Run(async () =>
            {
                // The condition is checked before each wait, so the loop ends once Dispose has
                // closed the listener.
                while (_listener.IsListening)
                {
                    var context = await _listener.GetContextAsync();
                    // Not awaited, so a slow forward does not delay accepting the next request.
                    _ = Task.Run(() => ForwardAsync(context));
                }
            });
        }

        private async Task ForwardAsync(HttpListenerContext context)
        {
            var incoming = context.Request;
            // These get 400 because the response body is read whole before anything is written
            // back, and a stream would never complete that read.
            if (incoming.IsWebSocketRequest || incoming.AcceptTypes?.Contains("text/event-stream") == true)
            {
                context.Response.StatusCode = 400;
                context.Response.Close();
                return;
            }
            // The URI is relative, carrying only path and query, and is resolved against the
            // target client's BaseAddress.
            var request = new HttpRequestMessage(new HttpMethod(incoming.HttpMethod), incoming.Url.PathAndQuery);
            if (incoming.HasEntityBody)
            {
                request.Content = new StreamContent(incoming.InputStream);
                // TryAddWithoutValidation keeps the header exactly as sent, including parameters
                // such as a multipart boundary.
                if (incoming.ContentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", incoming.ContentType);
            }
            var response = await _target.SendAsync(request);
            context.Response.StatusCode = (int)response.StatusCode;
            if (response.Content.Headers.ContentType != null) context.Response.ContentType = response.Content.Headers.ContentType.ToString();
            // The body is buffered fully, then written and the response closed.
            var body = await response.Content.ReadAsByteArrayAsync();
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        }

        public void Dispose() => _listener.Close();
    }
}
