using System;
using System.IO;
using Elvera.Batteries.Errors;
using Http.Async;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Http
{
    /// <summary>A client whose every failure, a non-200 answer included (WebException), is the Error of the result.</summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class DefaultHttpClient : BaseHttpClient
    {
        public FSharpAsync<Result<e, Exception>> send<a, b, c, d, e>(
            FSharpFunc<HttpReq, FSharpFunc<a, b>> createHttpWebRequest,
            FSharpFunc<b, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody,
            FSharpFunc<b, FSharpFunc<FSharpFunc<c, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream,
            FSharpFunc<b, FSharpAsync<d>> getResponse,
            FSharpFunc<d, FSharpAsync<e>> fromWebResponse,
            HttpReq req,
            a timeout) where c : Stream
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                new AsyncHttpHelpers.DelayedSendWorkflow<e, a, b, c, d>(createHttpWebRequest, writeBody, writeBodyStream, getResponse, fromWebResponse, req, timeout));
        }

        public override FSharpAsync<Result<HttpResp, Exception>> Send(HttpReq req, FSharpOption<TimeSpan> timeout)
        {
            var sendFn = new AsyncHttpHelpers.SendRequestFactory { client = this }.Invoke(this.steps());
            return FSharpFunc<HttpReq, FSharpOption<TimeSpan>>.InvokeFast(sendFn, req, timeout);
        }
    }
}
