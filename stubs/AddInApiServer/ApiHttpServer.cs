// Stand-in for the add-in's HTTP services: a small HTTP server on 127.0.0.1 that hands each request to the
// service whose path it starts with (UpdateFeed, ProofreadingOrders, Subscriptions, SupportTickets) and answers with what
// that service computes from the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AddInApiServer
{
    /// <summary>One request: method, path below the service, query, cookies, headers, body bytes.</summary>
    public sealed class ApiRequest
    {
        public string Method;
        public string Path;
        public IDictionary<string, string> Query;
        public IDictionary<string, string> Cookies;
        public IDictionary<string, string> Headers;
        public string ContentType;
        public byte[] Body;

        public string BodyText => Encoding.UTF8.GetString(Body ?? new byte[0]);
    }

    /// <summary>An answer: status, content type and body.</summary>
    public sealed class ApiReply
    {
        public ApiReply(int status, byte[] body, string contentType)
        {
            Status = status;
            Body = body;
            ContentType = contentType;
        }

        public static ApiReply Json(int status, string json) => new ApiReply(status, Encoding.UTF8.GetBytes(json), "application/json");

        public int Status { get; }
        public byte[] Body { get; }
        public string ContentType { get; }
    }

    public sealed class ApiHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<ApiRequest, ApiReply>> services = new Dictionary<string, Func<ApiRequest, ApiReply>>();
        private Thread loop;

        public ApiHttpServer(int port)
        {
            BaseUrl = new Uri("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add(BaseUrl.ToString());
            Feed = new UpdateFeed(BaseUrl);
            Orders = new ProofreadingOrders();
            Subscriptions = new Subscriptions();
            Tickets = new SupportTickets();
            services["update"] = Feed.Handle;
            services["dox"] = Orders.Handle;
            services["subscriptions"] = Subscriptions.Handle;
            services["gb"] = Tickets.Handle;
        }

        public Uri BaseUrl { get; }

        public UpdateFeed Feed { get; }

        public ProofreadingOrders Orders { get; }

        public Subscriptions Subscriptions { get; }

        public SupportTickets Tickets { get; }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true, Name = "AddInApiServer" };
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
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            ApiReply reply;
            try
            {
                var path = context.Request.Url.AbsolutePath.Trim('/');
                var service = path.Split('/')[0];
                var request = new ApiRequest
                {
                    Method = context.Request.HttpMethod,
                    Path = path.Substring(service.Length).Trim('/'),
                    Query = context.Request.QueryString.AllKeys.Where(k => k != null).ToDictionary(k => k, k => context.Request.QueryString[k]),
                    Cookies = context.Request.Cookies.Cast<Cookie>().GroupBy(c => c.Name).ToDictionary(g => g.Key, g => g.Last().Value),
                    Headers = context.Request.Headers.AllKeys.ToDictionary(k => k, k => context.Request.Headers[k], StringComparer.OrdinalIgnoreCase),
                    ContentType = context.Request.ContentType,
                    Body = ReadAll(context.Request.InputStream)
                };
                reply = services.TryGetValue(service, out var handle) ? handle(request) : ApiReply.Json(404, "{\"error\":\"no such service\"}");
            }
            catch (Exception e)
            {
                reply = ApiReply.Json(500, Newtonsoft.Json.JsonConvert.SerializeObject(new { error = e.Message }));
            }
            try
            {
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.ContentLength64 = reply.Body.Length;
                context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }
    }
}
