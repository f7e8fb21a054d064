/*
 * Builds the parts of an asynchronous HTTP send: two IHttpClient wrappers add headers to every
 * request and forward it to an inner client, and small F# function objects chain async steps
 * together. ApiSendTupleFunction unpacks a tuple of five step functions into an ApiSendFunction:
 * create request, write byte body, write stream body, get response, and convert response. On the
 * response path, GetResponseStep calls getResponse, and WebResponseBind passes the result to
 * WebResponseToResult. That step runs fromWebResponse, and ResponseResultBind hands the HttpResp
 * to OkResultWrapper, which wraps it as Ok. UnitThenResultBind and ComputationThunk let a
 * unit-returning step finish before a result-producing step starts.
 */
namespace Http.Async
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using Elvera.Batteries.Errors;
    using Elvera.Http;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;
    using IHttpClient = Elvera.Http.IHttpClient;

    internal static partial class AsyncHttpHelpers
    {

        internal sealed partial class ApiSendTupleFunction : FSharpFunc<Tuple<FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>>, FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>>, FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>>>, FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, FSharpAsync<Result<HttpResp, Exception>>>>>
        {
            public override FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, FSharpAsync<Result<HttpResp, Exception>>>> Invoke(
                Tuple<FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>>, 
                FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>>, 
                FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>>, 
                FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>>> tupledArg)
            {
                FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>> createHttpWebRequest = tupledArg.Item1;
                FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody = tupledArg.Item2;
                FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream = tupledArg.Item3;
                FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>> getResponse = tupledArg.Item4;
                FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>> fromWebResponse = tupledArg.Item5;
                // The argument order must match the ApiSendFunction constructor, because several
                // of these functions share parameter types. For example, writeBody and
                // writeBodyStream both take an HttpWebRequest first.
                return new ApiSendFunction(this.@this, createHttpWebRequest, writeBody, writeBodyStream, getResponse, fromWebResponse);
            }

        }


        /// <summary>
        /// Decorator client that adds one application-version header to each outgoing request. All
        /// other request data is left as it is, and the send is delegated to an inner client.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class AppVersionHeaderClient : IHttpClient
        {
            /// <summary>
            /// Passed to HttpReq.CreateXApplicationHeader on every Send, so changing this field
            /// affects only later sends.
            /// </summary>
            public string appVersion;
            /// <summary>
            /// The client that actually sends the request. Its result is returned unchanged.
            /// </summary>
            public IHttpClient http;
            FSharpAsync<Result<HttpResp, Exception>> IHttpClient.Send(HttpReq req, FSharpOption<TimeSpan> timeout)
            {
                // Builds a new HttpReq rather than changing req. It copies the URL, method,
                // content type, body and cookies, and its headers are the caller's headers
                // followed by the single app header. Seq.append is lazy, so the combined header
                // sequence is evaluated only when the inner client enumerates it. The timeout is
                // passed through as is.
                return this.http.Send(new HttpReq(req.Url, req.Method, req.ContentType, SeqModule.Append<Tuple<string, string>>(req.Headers, SeqModule.Singleton<Tuple<string, string>>(HttpReq.CreateXApplicationHeader(this.appVersion))), req.Body, req.Cookies), timeout);
            }

        }


        /// <summary>
        /// Decorator client that adds a set of client-identity headers and an enrollment header to
        /// each request, then forwards the request to the inner client.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class ClientHeadersHttpClient : IHttpClient
        {
            public string clientType;
            public string userAgent;
            public string origin;
            public string appVersion;
            /// <summary>
            /// Passed to HttpReq.CreateEnrollmentHeader as an option in both the Some and None
            /// cases. Whatever sequence that call returns is appended.
            /// </summary>
            public FSharpOption<string> enrollmentToken;
            public IHttpClient http;
            FSharpAsync<Result<HttpResp, Exception>> IHttpClient.Send(HttpReq req, FSharpOption<TimeSpan> timeout)
            {
                IHttpClient client = this.http;
                Uri uri = req.Url;
                string verb = req.Method;
                string contentType = req.ContentType;
                IEnumerable<Tuple<string, string>> headers = req.Headers;
                // The client headers come from the four strings in a fixed order, followed by the
                // enrollment header sequence.
                IEnumerable<Tuple<string, string>> clientHeaders = SeqModule.Append<Tuple<string, string>>(HttpReq.CreateWithHeaders<string>(this.clientType, this.userAgent, this.origin, this.appVersion), HttpReq.CreateEnrollmentHeader(this.enrollmentToken));
                // The added headers go after the caller's headers, so the caller's entries stay
                // first in the sequence. Only the headers differ from req; the other fields are
                // copied.
                return client.Send(new HttpReq(uri, verb, contentType, SeqModule.Append<Tuple<string, string>>(headers, clientHeaders), req.Body, req.Cookies), timeout);
            }

        }

        /// <summary>
        /// Async body that completes at once with unit. It passes null because null is how F#
        /// represents the unit value at runtime.
        /// </summary>
        [Serializable]
        internal sealed class AsyncUnitReturn : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal AsyncUnitReturn() {}
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess((Unit)null);
            }
        }

        /// <summary>
        /// Ignores its unit argument and returns a new async built on AsyncUnitReturn. This makes
        /// it usable as a binder that continues with nothing.
        /// </summary>
        [Serializable]
        internal sealed class AsyncUnitFactory : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal AsyncUnitFactory() {}

            public override FSharpAsync<Unit> Invoke(Unit _arg1)
            {
                return AsyncPrimitives.MakeAsync<Unit>(new AsyncUnitReturn());
            }

        }

        /// <summary>
        /// Async body that runs computation, then calls binder with its unit result and continues
        /// the context with whatever async the binder returns.
        /// </summary>
        [Serializable]
        internal sealed class AsyncUnitBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
            [DebuggerNonUserCode]
            internal AsyncUnitBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
            }

        }

        /// <summary>
        /// Adapts a function over any Stream to a function over TStream. The TStream : Stream
        /// constraint makes the call valid, which lets a plain Stream writer be passed where a
        /// writeBodyStream callback expects TStream.
        /// </summary>
        [Serializable]
        internal sealed class StreamBodyWriter<TStream> : FSharpFunc<TStream, FSharpAsync<Unit>> where TStream : Stream
        {
            public FSharpFunc<Stream, FSharpAsync<Unit>> streamFn;
            [DebuggerNonUserCode]
            internal StreamBodyWriter(FSharpFunc<Stream, FSharpAsync<Unit>> streamFn)
            {
                this.streamFn = streamFn;
            }

            /// <summary>
            /// Forwards the stream unchanged; the stream is neither wrapped nor disposed here.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(TStream arg00)
            {
                return this.streamFn.Invoke(arg00);
            }

        }

        /// <summary>
        /// Behaves like AsyncUnitReturn: it completes the context with unit and does no work.
        /// </summary>
        [Serializable]
        internal sealed class AsyncUnitCompletion : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal AsyncUnitCompletion() {}

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess((Unit)null);
            }
        }

        /// <summary>
        /// Like AsyncUnitFactory, it creates a fresh async on AsyncUnitCompletion for each call and
        /// ignores its argument.
        /// </summary>
        [Serializable]
        internal sealed class AsyncUnitStartFactory : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal AsyncUnitStartFactory() {}
            public override FSharpAsync<Unit> Invoke(Unit _arg2)
            {
                return AsyncPrimitives.MakeAsync<Unit>(new AsyncUnitCompletion());
            }

        }

        /// <summary>
        /// Same shape as AsyncUnitBind: the binder runs only after computation succeeds.
        /// </summary>
        [Serializable]
        internal sealed class AsyncUnitBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
            [DebuggerNonUserCode]
            internal AsyncUnitBindStep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
            }
        }
        /// <summary>
        /// Async body that completes with a Result fixed at construction. It has no failure path of
        /// its own.
        /// </summary>
        [Serializable]
        internal sealed class AsyncResultOk : FSharpFunc<AsyncActivation<Result<HttpResp, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<HttpResp, Exception> value;
            [DebuggerNonUserCode]
            internal AsyncResultOk(Result<HttpResp, Exception> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<HttpResp, Exception>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }

        /// <summary>
        /// Last step of the response path. It always produces Ok, so an Error value can only come
        /// from outside this chain.
        /// </summary>
        [Serializable]
        internal sealed class OkResultWrapper : FSharpFunc<HttpResp, FSharpAsync<Result<HttpResp, Exception>>>
        {
            [DebuggerNonUserCode]
            internal OkResultWrapper() {}

            public override FSharpAsync<Result<HttpResp, Exception>> Invoke(HttpResp _arg4)
            {
                // For example, an HttpResp r becomes Ok r, and the async built from it yields
                // exactly that value when run.
                Result<HttpResp, Exception> value = Result<HttpResp, Exception>.NewOk(_arg4);
                return AsyncPrimitives.MakeAsync<Result<HttpResp, Exception>>(new AsyncResultOk(value));
            }
        }

        /// <summary>
        /// Binds the HttpResp-producing computation to a binder that lifts it into a Result, so the
        /// context receives Result&lt;HttpResp, Exception&gt;.
        /// </summary>
        [Serializable]
        internal sealed class ResponseResultBind : FSharpFunc<AsyncActivation<Result<HttpResp, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<HttpResp> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<HttpResp, FSharpAsync<Result<HttpResp, Exception>>> binder;
            [DebuggerNonUserCode]
            internal ResponseResultBind(FSharpAsync<HttpResp> computation, FSharpFunc<HttpResp, FSharpAsync<Result<HttpResp, Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<Result<HttpResp, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<HttpResp, Exception>, HttpResp>(ctxt, this.computation, this.binder);
            }

        }

        /// <summary>
        /// Turns a raw response into a Result. For example, given response w, it runs
        /// fromWebResponse(w) to get an HttpResp r, then binds r through OkResultWrapper to yield
        /// Ok r.
        /// </summary>
        [Serializable]
        internal sealed class WebResponseToResult<TResponse> : FSharpFunc<TResponse, FSharpAsync<Result<HttpResp, Exception>>>
        {
            public FSharpFunc<TResponse, FSharpAsync<HttpResp>> fromWebResponse;
            [DebuggerNonUserCode]
            internal WebResponseToResult(FSharpFunc<TResponse, FSharpAsync<HttpResp>> fromWebResponse)
            {
                this.fromWebResponse = fromWebResponse;
            }

            public override FSharpAsync<Result<HttpResp, Exception>> Invoke(TResponse _arg3)
            {
                // fromWebResponse is called right away to build its async, but that async runs
                // only when the returned computation is started.
                FSharpAsync<HttpResp> fSharpAsync = this.fromWebResponse.Invoke(_arg3);
                FSharpFunc<HttpResp, FSharpAsync<Result<HttpResp, Exception>>> binder = new OkResultWrapper();
                return AsyncPrimitives.MakeAsync<Result<HttpResp, Exception>>(new ResponseResultBind(fSharpAsync, binder));
            }

        }

        /// <summary>
        /// Binds the computation that yields the raw response to the converter. The converter
        /// therefore runs only after the response has arrived.
        /// </summary>
        [Serializable]
        internal sealed class WebResponseBind<TResponse> : FSharpFunc<AsyncActivation<Result<HttpResp, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<TResponse> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<TResponse, FSharpAsync<Result<HttpResp, Exception>>> binder;
            [DebuggerNonUserCode]
            internal WebResponseBind(FSharpAsync<TResponse> computation, FSharpFunc<TResponse, FSharpAsync<Result<HttpResp, Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<Result<HttpResp, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<HttpResp, Exception>, TResponse>(ctxt, this.computation, this.binder);
            }

        }

        /// <summary>
        /// Deferred "get the response" step. It takes unit so it can serve as the second half of a
        /// bind, and the stored request is used only when Invoke is called.
        /// </summary>
        [Serializable]
        internal sealed class GetResponseStep<TRequest, TResponse> : FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>>
        {
            public FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse;
            public FSharpFunc<TResponse, FSharpAsync<HttpResp>> fromWebResponse;
            public TRequest webHttpReq;
            [DebuggerNonUserCode]
            internal GetResponseStep(FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse, FSharpFunc<TResponse, FSharpAsync<HttpResp>> fromWebResponse, TRequest webHttpReq)
            {
                this.getResponse = getResponse;
                this.fromWebResponse = fromWebResponse;
                this.webHttpReq = webHttpReq;
            }
            public override FSharpAsync<Result<HttpResp, Exception>> Invoke(Unit unitVar)
            {
                // Invoking getResponse here, not in the constructor, keeps the response request
                // from starting before any earlier step bound ahead of this one has finished.
                FSharpAsync<TResponse> fSharpAsync = this.getResponse.Invoke(this.webHttpReq);
                FSharpFunc<TResponse, FSharpAsync<Result<HttpResp, Exception>>> binder = new WebResponseToResult<TResponse>(this.fromWebResponse);
                return AsyncPrimitives.MakeAsync<Result<HttpResp, Exception>>(new WebResponseBind<TResponse>(fSharpAsync, binder));
            }

        }

        /// <summary>
        /// Binder that ignores its unit argument and returns the stored computation. Every call
        /// returns the same async object.
        /// </summary>
        [Serializable]
        internal sealed class ComputationThunk : FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Result<HttpResp, Exception>> computation2;
            [DebuggerNonUserCode]
            internal ComputationThunk(FSharpAsync<Result<HttpResp, Exception>> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Result<HttpResp, Exception>> Invoke(Unit unitVar0)
            {
                return this.computation2;
            }

        }

        /// <summary>
        /// Runs computation1 to completion, then continues with part2. Any result-producing step
        /// placed in part2 therefore starts only after the unit step succeeds.
        /// </summary>
        [Serializable]
        internal sealed class UnitThenResultBind : FSharpFunc<AsyncActivation<Result<HttpResp, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>> part2;
            [DebuggerNonUserCode]
            internal UnitThenResultBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<HttpResp, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<HttpResp, Exception>, Unit>(ctxt, this.computation1, this.part2);
            }

        }

        [Serializable]
        internal sealed partial class SendRequestClosure<TTimeout, TRequest, TStream, TResponse> : FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>> where TStream : Stream
        {
            /// <summary>
            /// Called with the HttpReq and then the timeout to produce the request object that the
            /// other step functions take.
            /// </summary>
            public FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest;
            public FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody;
            /// <summary>
            /// Takes a callback that writes into a TStream; StreamBodyWriter can adapt a plain
            /// Stream writer to this shape.
            /// </summary>
            public FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream;
            public FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse;
            /// <summary>
            /// Converts the raw response into an HttpResp. In the steps above, its result is then
            /// wrapped as Ok.
            /// </summary>
            public FSharpFunc<TResponse, FSharpAsync<HttpResp>> fromWebResponse;
            /// <summary>
            /// The request this closure sends. It is held as given and used as the input to
            /// createHttpWebRequest.
            /// </summary>
            public HttpReq req;
            public TTimeout timeout;
        }
    }
}
