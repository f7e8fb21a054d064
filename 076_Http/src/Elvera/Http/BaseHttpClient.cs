using System;
using System.IO;
using System.Net;
using Http.Async;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Http
{
    /// <summary>
    /// The steps of a request over HttpWebRequest: make the web request, write its body (bytes or a
    /// stream writer), get the response, read it into an HttpResp. The clients join these steps.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public abstract class BaseHttpClient : IHttpClient
    {
        public HttpWebRequest createHttpWebRequest(HttpReq httpReq, FSharpOption<TimeSpan> timeout)
        {
            var req = WebRequest.CreateHttp(httpReq.Url);
            req.Method = httpReq.Method;
            if (httpReq.ContentType != null)
            {
                req.ContentType = httpReq.ContentType;
            }

            foreach (var header in httpReq.Headers)
            {
                if (string.Equals(header.Item1, "User-Agent", StringComparison.OrdinalIgnoreCase))
                {
                    req.UserAgent = header.Item2;
                }
                else
                {
                    req.Headers[header.Item1] = header.Item2;
                }
            }

            req.Timeout = timeout == null
                ? (int)AsyncHttpHelpers.DefaultTimeout.TotalMilliseconds
                : new AsyncHttpHelpers.TimeoutToMilliseconds().Invoke(timeout.Value);
            if (httpReq.Cookies != null)
            {
                new AsyncHttpHelpers.SetRequestCookies(httpReq, req).Invoke(httpReq.Cookies.Value);
            }

            return req;
        }

        public FSharpAsync<Unit> writeBody(HttpWebRequest req, byte[] postBytes)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncHttpHelpers.GetStreamAndWritePostBytes(req, postBytes));
        }

        public FSharpAsync<Unit> writeBodyStream(HttpWebRequest req, FSharpFunc<Stream, FSharpAsync<Unit>> writeToStream)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncHttpHelpers.WriteWithKeepAlive(req, writeToStream));
        }

        public FSharpAsync<HttpWebResponse> getResponse(HttpWebRequest req)
        {
            var response = FSharpAsync.FromBeginEnd(new AsyncHttpHelpers.BeginResponseCall(req), new AsyncHttpHelpers.EndResponseCall(req), null);
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncHttpHelpers.GetResponseAsync(response));
        }

        public FSharpAsync<HttpResp> fromWebResponse(HttpWebResponse webResp)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncHttpHelpers.UsingResponseStream(webResp));
        }

        /// <summary>The five steps as the clients' send functions take them.</summary>
        internal Tuple<FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>>, FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>>, FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>>> steps()
        {
            return new Tuple<FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>>, FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>>, FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>>>(
                new AsyncHttpHelpers.HttpWebRequestFactory { @this = this },
                new AsyncHttpHelpers.BodyBytesWriter { @this = this },
                new AsyncHttpHelpers.BodyStreamWriter { @this = this },
                new AsyncHttpHelpers.GetResponseFunc { @this = this },
                new AsyncHttpHelpers.ParseResponseFunc { @this = this });
        }

        public abstract FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> Send(HttpReq req, FSharpOption<TimeSpan> timeout);
    }
}
