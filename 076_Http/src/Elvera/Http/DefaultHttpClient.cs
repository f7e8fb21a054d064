/*
 * Sends HTTP requests as F# async workflows that yield a Result. Send gives the steps from steps()
 * to a factory bound to this client, then applies the resulting curried function to the request
 * and timeout. send wraps caller-supplied step functions for creating the request, writing a body
 * or body stream, getting the response and converting it.
 */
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
        public FSharpAsync<Result<TResult, Exception>> send<TTimeout, TRequest, TStream, TResponse, TResult>(
            FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest,
            FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody,
            FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream,
            FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse,
            FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse,
            HttpReq req,
            TTimeout timeout) where TStream : Stream
        {
            // Delay defers all work until the async is started, and each start runs the steps
            // again.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                new AsyncHttpHelpers.DelayedSendWorkflow<TResult, TTimeout, TRequest, TStream, TResponse>(createHttpWebRequest, writeBody, writeBodyStream, getResponse, fromWebResponse, req, timeout));
        }

        public override FSharpAsync<Result<HttpResp, Exception>> Send(HttpReq req, FSharpOption<TimeSpan> timeout)
        {
            var sendFn = new AsyncHttpHelpers.SendRequestFactory { client = this }.Invoke(this.steps());
            // InvokeFast applies both curried arguments in one call.
            return FSharpFunc<HttpReq, FSharpOption<TimeSpan>>.InvokeFast(sendFn, req, timeout);
        }
    }
}
