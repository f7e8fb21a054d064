// Stand-in for the outside tracking servers: a small HTTP server on 127.0.0.1 that records what
// the tracking clients send and answers as they expect. Each service adds its routes (Gnar,
// Felog, Statsc, Mixpanel, Dapi: see the *Endpoints classes); a route is matched by method and by the end of the request path, so a client's
// base URL may carry any path before it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TrackingServer
{
    /// <summary>One request as the server received it.</summary>
    public sealed class ReceivedRequest
    {
        public string Service { get; set; }
        public string Method { get; set; }
        public string Path { get; set; }
        public string Query { get; set; }
        public IDictionary<string, string> Headers { get; set; }
        public string Body { get; set; }
    }

    /// <summary>A route's answer: status code and body.</summary>
    public sealed class Reply
    {
        public Reply(int status, string body, string contentType = "application/json")
        {
            Status = status;
            Body = body;
            ContentType = contentType;
        }

        public int Status { get; }
        public string Body { get; }
        public string ContentType { get; }
    }

    public sealed class TrackingHttpServer : IDisposable
    {
        private sealed class Route
        {
            public string Service;
            public string Method;
            public string PathEnd;
            public Func<ReceivedRequest, Reply> Handle;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Route> routes = new List<Route>();
        private readonly List<ReceivedRequest> received = new List<ReceivedRequest>();
        private Thread loop;

        public TrackingHttpServer(int port)
        {
            Port = port;
            BaseUrl = new Uri("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add(BaseUrl.ToString());
            GnarEndpoints.Register(this);
            FelogEndpoints.Register(this);
            StatscEndpoints.Register(this);
            MixpanelEndpoints.Register(this);
            DapiEndpoints.Register(this);
        }

        public int Port { get; }

        public Uri BaseUrl { get; }

        /// <summary>The requests received so far, routed or not, in order.</summary>
        public IReadOnlyList<ReceivedRequest> Received
        {
            get { lock (received) return received.ToList(); }
        }

        /// <summary>A port on 127.0.0.1 that is free now.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Map(string service, string method, string pathEnd, Func<ReceivedRequest, Reply> handle)
        {
            routes.Add(new Route { Service = service, Method = method, PathEnd = pathEnd, Handle = handle });
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true, Name = "TrackingServer" };
            loop.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                body = reader.ReadToEnd();
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var route = routes.FirstOrDefault(r => r.Method == request.HttpMethod && path.EndsWith("/" + r.PathEnd, StringComparison.Ordinal));
            var received = new ReceivedRequest
            {
                Service = route?.Service,
                Method = request.HttpMethod,
                Path = request.Url.AbsolutePath,
                Query = request.Url.Query,
                Headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k], StringComparer.OrdinalIgnoreCase),
                Body = body
            };
            lock (this.received) this.received.Add(received);

            Reply reply;
            try
            {
                reply = route == null ? new Reply(404, "not found", "text/plain") : route.Handle(received);
            }
            catch (Exception e)
            {
                reply = new Reply(400, e.Message, "text/plain");
            }
            var bytes = Encoding.UTF8.GetBytes(reply.Body ?? "");
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
            loop?.Join(2000);
        }
    }
}
