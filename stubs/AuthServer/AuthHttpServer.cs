// Stand-in for the outside sign-in services: a small HTTP server on 127.0.0.1 that keeps accounts
// and sessions (AuthStore) and answers the requests of the sign-in clients from what each request
// carries (cookies, CSRF header, body). Each service adds its routes under its own base path
// (AuthApiEndpoints under /auth, DataApiEndpoints under /dapi, the blocked-country notice at
// /blocked, OAuth2Endpoints under /oauth2: the desktop's token, userinfo and exchange endpoints);
// each has its own Register with Map, over the same store.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace AuthServer
{
    /// <summary>One request as the server received it.</summary>
    public sealed class ReceivedRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        /// <summary>The part of the path after the route's prefix (e.g. a property's name).</summary>
        public string PathRest { get; set; }
        public NameValueCollection Query { get; set; }
        public NameValueCollection Headers { get; set; }
        public IDictionary<string, string> Cookies { get; set; }
        public string Body { get; set; }

        public string Cookie(string name) => Cookies.TryGetValue(name, out var value) ? value : null;

        /// <summary>The fields of a form body.</summary>
        public NameValueCollection Form => HttpUtility.ParseQueryString(Body ?? "");
    }

    /// <summary>A route's answer: status, body, the cookies it sets and where it redirects.</summary>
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
        public List<Cookie> SetCookies { get; } = new List<Cookie>();
        public string Location { get; set; }

        public Reply WithCookie(string name, string value, bool expire = false)
        {
            SetCookies.Add(new Cookie(name, value, "/") { Expired = expire });
            return this;
        }

        public static Reply Json(int status, object body) => new Reply(status, Newtonsoft.Json.JsonConvert.SerializeObject(body));
    }

    public sealed class AuthHttpServer : IDisposable
    {
        private sealed class Route
        {
            public string Method;
            public string Path;
            public bool Prefix;
            public Func<ReceivedRequest, Reply> Handle;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Route> routes = new List<Route>();
        private Thread loop;

        public AuthHttpServer(int port)
        {
            Port = port;
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
            AuthApiEndpoints.Register(this);
            DataApiEndpoints.Register(this);
            OAuth2Endpoints.Register(this);
        }

        public int Port { get; }

        /// <summary>http://127.0.0.1:port, without a closing slash.</summary>
        public string BaseUrl { get; }

        /// <summary>The add-in's "authUrl" setting (AuthApiConfig.CreateFromBaseUrl's base).</summary>
        public string AuthUrl => BaseUrl + AuthApiEndpoints.Base;

        /// <summary>The add-in's OAuthSigninUrl setting: the page of browser sign-in.</summary>
        public string SignInUrl => AuthUrl + "/signin";

        /// <summary>The add-in's "dapiUrl" setting (DapiApiConfig.CreateFromBaseUrl's base).</summary>
        public string DapiUrl => BaseUrl + DataApiEndpoints.Base;

        public AuthStore Store { get; } = new AuthStore();

        /// <summary>A port on 127.0.0.1 that is free now.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Routes method and path (or, with prefix, every path under it) to handle.</summary>
        public void Map(string method, string path, Func<ReceivedRequest, Reply> handle, bool prefix = false)
        {
            routes.Add(new Route { Method = method, Path = path, Prefix = prefix, Handle = handle });
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true, Name = "AuthServer" };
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
            var route = routes.FirstOrDefault(r => r.Method == request.HttpMethod && (path == r.Path || r.Prefix && path.StartsWith(r.Path + "/", StringComparison.Ordinal)));
            var received = new ReceivedRequest
            {
                Method = request.HttpMethod,
                Path = path,
                PathRest = route != null && route.Prefix && path.Length > route.Path.Length ? Uri.UnescapeDataString(path.Substring(route.Path.Length + 1)) : null,
                Query = HttpUtility.ParseQueryString(request.Url.Query),
                Headers = request.Headers,
                Cookies = request.Cookies.Cast<Cookie>().GroupBy(c => c.Name).ToDictionary(g => g.Key, g => g.Last().Value),
                Body = body
            };

            Reply reply;
            try
            {
                lock (Store)
                    reply = route == null ? new Reply(404, "not found", "text/plain") : route.Handle(received);
            }
            catch (Exception e)
            {
                reply = new Reply(400, e.Message, "text/plain");
            }
            var response = context.Response;
            response.StatusCode = reply.Status;
            response.ContentType = reply.ContentType;
            foreach (var cookie in reply.SetCookies)
                response.Headers.Add("Set-Cookie", cookie.Name + "=" + cookie.Value + "; Path=/" + (cookie.Expired ? "; Expires=Thu, 01 Jan 1970 00:00:00 GMT" : ""));
            if (reply.Location != null)
                response.RedirectLocation = reply.Location;
            var bytes = Encoding.UTF8.GetBytes(reply.Body ?? "");
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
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
