using System;
using System.IO;
using System.Net;
using System.Text;
using Elvera.Batteries.Errors;
using Http.Async;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Http
{
    /// <summary>
    /// A client for the APIs: an answer with an error status is still an answer (Ok, read by
    /// fromWebException); only a request that gets no answer is the Error of the result.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class ApiHttpClient : BaseHttpClient
    {
        /// <summary>Sends the client's headers, and the enrollment token's when there is one (the desktop's sign-in).</summary>
        public static IHttpClient WithHeaders(string clientType, string userAgent, string origin, string appVersion, FSharpOption<string> enrollmentToken = null)
        {
            return new AsyncHttpHelpers.ClientHeadersHttpClient
            {
                clientType = clientType,
                userAgent = userAgent,
                origin = origin,
                appVersion = appVersion,
                enrollmentToken = enrollmentToken,
                http = new ApiHttpClient()
            };
        }

        /// <summary>The answer that a WebException of status ProtocolError carries.</summary>
        public HttpResp fromWebException(WebException webException)
        {
            var webResp = (HttpWebResponse)webException.Response;
            using (var reader = new StreamReader(webResp.GetResponseStream(), Encoding.UTF8))
            {
                return new HttpResp(reader.ReadToEnd(), webResp.StatusCode, webResp);
            }
        }

        public FSharpAsync<Result<HttpResp, Exception>> send<TTimeout, TRequest, TStream, TResponse>(
            FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest,
            FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody,
            FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream,
            FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse,
            FSharpFunc<TResponse, FSharpAsync<HttpResp>> fromWebResponse,
            HttpReq req,
            TTimeout timeout) where TStream : Stream
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AsyncHttpHelpers.SendRequestAsync<TTimeout, TRequest, TStream, TResponse>
            {
                client = this,
                createHttpWebRequest = createHttpWebRequest,
                writeBody = writeBody,
                writeBodyStream = writeBodyStream,
                getResponse = getResponse,
                fromWebResponse = fromWebResponse,
                req = req,
                timeout = timeout
            });
        }

        public override FSharpAsync<Result<HttpResp, Exception>> Send(HttpReq req, FSharpOption<TimeSpan> timeout)
        {
            var sendFn = new AsyncHttpHelpers.ApiSendTupleFunction { @this = this }.Invoke(this.steps());
            return FSharpFunc<HttpReq, FSharpOption<TimeSpan>>.InvokeFast(sendFn, req, timeout);
        }
    }
}
