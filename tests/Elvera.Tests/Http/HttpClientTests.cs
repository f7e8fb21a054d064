using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Http.ResponseHandling;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace Elvera.Tests.Http
{
    public class HttpClientTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread serverThread;
        private readonly List<Received> received = new List<Received>();
        private readonly string baseUrl;

        private sealed class Received
        {
            public string Method, Path, ContentType, Body;
            public System.Collections.Specialized.NameValueCollection Headers;
            public CookieCollection Cookies;
        }

        public HttpClientTests()
        {
            var port = FreePort();
            baseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            serverThread = new Thread(Serve) { IsBackground = true };
            serverThread.Start();
        }

        private static int FreePort()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }

        // Records each request and answers 200 "hello" with a cookie, or 404 "nope" under /missing.
        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                lock (received)
                {
                    received.Add(new Received
                    {
                        Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.PathAndQuery, ContentType = ctx.Request.ContentType,
                        Body = body, Headers = ctx.Request.Headers, Cookies = ctx.Request.Cookies
                    });
                }
                var missing = ctx.Request.Url.AbsolutePath == "/missing";
                ctx.Response.StatusCode = missing ? 404 : 200;
                if (!missing) ctx.Response.AppendCookie(new Cookie("session", "s1"));
                var bytes = Encoding.UTF8.GetBytes(missing ? "nope" : "hello");
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();

        private static Result<HttpResp, Exception> Run(FSharpAsync<Result<HttpResp, Exception>> request) =>
            FSharpAsync.RunSynchronously(request, FSharpOption<int>.Some(20000), null);

        private static FSharpList<Tuple<string, string>> Pairs(params string[] kv)
        {
            var list = FSharpList<Tuple<string, string>>.Empty;
            for (var i = kv.Length - 2; i >= 0; i -= 2) list = FSharpList<Tuple<string, string>>.Cons(Tuple.Create(kv[i], kv[i + 1]), list);
            return list;
        }

        private Received Last() { lock (received) return received[received.Count - 1]; }

        [Fact]
        public void GetSendsCookiesCsrfAndOriginHeadersAndReadsTheAnswer()
        {
            var http = IHttpClientEx.WithCsrfHeader(
                IHttpClientEx.WithOriginHeader(new ApiHttpClient(), "1.2.3", "container-1", "addin", FSharpOption<string>.None),
                FSharpOption<string>.Some("csrf-9"));
            var result = Run(IHttpClientEx.GetWithCookiesAndQuery(http, new Uri(baseUrl + "get"), Pairs("grauth", "tok"), Pairs("a", "b c")));

            var resp = ((Result<HttpResp, Exception>.Ok)result).Item;
            Assert.Equal("hello", ((Result<string, Exception>.Ok)IHttpClientEx.TryGetOk200(resp)).Item);
            Assert.Equal("s1", resp.WebResponse.Cookies["session"].Value);
            var req = Last();
            Assert.Equal("GET", req.Method);
            Assert.Equal("/get?a=b%20c", req.Path);
            Assert.Equal("tok", req.Cookies["grauth"].Value);
            Assert.Equal("csrf-9", req.Headers["X-CSRF-Token"]);
            Assert.Equal("addin", req.Headers["Origin"]);
            Assert.Equal("container-1", req.Headers["X-Container-Id"]);
        }

        [Fact]
        public void PostsJsonFormAndMultipartBodies()
        {
            var http = new DefaultHttpClient();
            Assert.True(Run(IHttpClientEx.PostJson(http, new Uri(baseUrl + "json"), Pairs(), "{\"x\":1}")).IsOk);
            Assert.Equal("application/json", Last().ContentType);
            Assert.Equal("{\"x\":1}", Last().Body);

            Assert.True(Run(IHttpClientEx.PostForm(http, new Uri(baseUrl + "form"), Pairs("name", "a&b", "n", "1"))).IsOk);
            Assert.Equal("application/x-www-form-urlencoded", Last().ContentType);
            Assert.Equal("name=a%26b&n=1", Last().Body);

            var file = new FileInfo(Path.GetTempFileName());
            File.WriteAllText(file.FullName, "file content");
            try
            {
                Assert.True(Run(IHttpClientEx.PostMultipartForm(http, new Uri(baseUrl + "upload"), Pairs(), Pairs("q", "1"), Pairs("clarity", "high"),
                    Tuple.Create("source_file", file))).IsOk);
            }
            finally
            {
                file.Delete();
            }

            var upload = Last();
            Assert.Equal("/upload?q=1", upload.Path);
            var boundary = upload.ContentType.Substring(upload.ContentType.IndexOf("boundary=", StringComparison.Ordinal) + 9);
            Assert.Equal(
                "--" + boundary + "\r\nContent-Disposition: form-data; name=\"clarity\"\r\n\r\nhigh\r\n" +
                "--" + boundary + "\r\nContent-Disposition: form-data; name=\"source_file\"; filename=\"" + file.Name + "\"\r\n" +
                "Content-Type: application/vnd.openxmlformats-officedocument.wordprocessingml.document\r\n\r\nfile content\r\n" +
                "--" + boundary + "--\r\n",
                upload.Body);
        }

        [Fact]
        public void NonOkAnswerAndFailedConnectionMapAsFromWebExceptionSays()
        {
            var notFound = Run(IHttpClientEx.Get(new ApiHttpClient(), new Uri(baseUrl + "missing")));
            var resp = ((Result<HttpResp, Exception>.Ok)notFound).Item;
            Assert.Equal(HttpStatusCode.NotFound, resp.StatusCode);
            Assert.Equal("nope", resp.ResponseBody);
            var error = ((Result<string, Exception>.Error)IHttpClientEx.TryGetOk200(resp)).Item;
            Assert.Equal(HttpStatusCode.NotFound, ((HttpStatusException)error).StatusCode);

            // The default client keeps the WebException of a non-200 answer as the error.
            var defaultNotFound = Run(IHttpClientEx.Get(new DefaultHttpClient(), new Uri(baseUrl + "missing")));
            Assert.Equal(WebExceptionStatus.ProtocolError, ((WebException)((Result<HttpResp, Exception>.Error)defaultNotFound).Item).Status);

            var refused = Run(IHttpClientEx.Get(new ApiHttpClient(), new Uri("http://127.0.0.1:" + FreePort() + "/")));
            Assert.IsType<WebException>(((Result<HttpResp, Exception>.Error)refused).Item);
        }
    }
}
