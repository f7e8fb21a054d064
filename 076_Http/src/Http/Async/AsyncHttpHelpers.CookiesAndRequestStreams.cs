/*
 * Adapts an HttpWebRequest to F# Async through small function objects, each holding the request,
 * stream or bytes it acts on. Cookie setup turns (name, value) pairs into Cookies scoped to the
 * request's host and adds them to a freshly created container. Body writing wraps
 * BeginGetRequestStream/EndGetRequestStream with FSharpAsync.FromBeginEnd, then binds the stream
 * into a Using block that writes, flushes and finally disposes it. Response handling binds a
 * WebResponse computation to a cast that completes with an HttpWebResponse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using Elvera.Http;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
namespace Http.Async
{
    internal static partial class AsyncHttpHelpers
    {
        /// <summary>
        /// Adds one cookie to the request's CookieContainer; that container must already be set,
        /// which SetRequestCookies does before using this.
        /// </summary>
        [Serializable]
        internal sealed class AddCookieToRequest : FSharpFunc<Cookie, Unit>
        {
            [DebuggerNonUserCode]
            internal AddCookieToRequest(HttpWebRequest req)
            {
                this.req = req;
            }

            public override Unit Invoke(Cookie c)
            {
                req.CookieContainer.Add(c);
                // A null Unit is the unit value, so this returns nothing meaningful.
                return null;
            }

            public HttpWebRequest req;
        }
        /// <summary>
        /// Maps a (name, value) pair to a Cookie with path "/" and domain set to the request URL's
        /// host, e.g. ("sid", "42") for a URL whose host is "localhost" gives sid=42 for path / on
        /// localhost.
        /// </summary>
        [Serializable]
        internal sealed class CreateCookieForHost : FSharpFunc<Tuple<string, string>, Cookie>
        {
            [DebuggerNonUserCode]
            internal CreateCookieForHost(HttpReq httpReq)
            {
                this.httpReq = httpReq;
            }

            public override Cookie Invoke(Tuple<string, string> tupledArg)
            {
                var name = tupledArg.Item1;
                var value = tupledArg.Item2;
                // Taking the host from httpReq.Url ties every cookie to the host being requested,
                // so the container sends it with this request.
                return new Cookie(name, value, "/", httpReq.Url.Host);
            }

            public HttpReq httpReq;
        }
        /// <summary>
        /// Replaces the request's cookies with the given pairs: the container is reset first, then
        /// each pair is converted and added.
        /// </summary>
        [Serializable]
        internal sealed class SetRequestCookies : FSharpFunc<IEnumerable<Tuple<string, string>>, Unit>
        {
            [DebuggerNonUserCode]
            internal SetRequestCookies(HttpReq httpReq, HttpWebRequest req)
            {
                this.httpReq = httpReq;
                this.req = req;
            }

            public override Unit Invoke(IEnumerable<Tuple<string, string>> cookies)
            {
                // A new container is created on every call, so cookies from an earlier call are
                // dropped, and an empty input still leaves an empty, non-null container.
                req.CookieContainer = new CookieContainer();
                // The emptiness check enumerates the sequence once and the Iterate below
                // enumerates it again.
                if (!SeqModule.IsEmpty(cookies))
                {
                    // Map is lazy, so no Cookie is created until Iterate walks the mapped
                    // sequence, adding each one in input order.
                    SeqModule.Iterate(new AddCookieToRequest(req), SeqModule.Map(new CreateCookieForHost(httpReq), cookies));
                    return null;
                }

                return null;
            }

            public HttpReq httpReq;
            public HttpWebRequest req;
        }
        /// <summary>
        /// Begin half of the request-stream pair handed to FromBeginEnd; the tuple carries the
        /// callback and state that FromBeginEnd supplies.
        /// </summary>
        [Serializable]
        internal sealed class BeginRequestStreamForBytes : FSharpFunc<Tuple<AsyncCallback, object>, IAsyncResult>
        {
            [DebuggerNonUserCode]
            internal BeginRequestStreamForBytes(HttpWebRequest req)
            {
                this.req = req;
            }

            public override IAsyncResult Invoke(Tuple<AsyncCallback, object> tupledArg)
            {
                var callback = tupledArg.Item1;
                var state = tupledArg.Item2;
                return req.BeginGetRequestStream(callback, state);
            }

            public HttpWebRequest req;
        }
        /// <summary>
        /// End half that completes the pair and yields the writable request body stream.
        /// </summary>
        [Serializable]
        internal sealed class EndRequestStreamForBytes : FSharpFunc<IAsyncResult, System.IO.Stream>
        {
            [DebuggerNonUserCode]
            internal EndRequestStreamForBytes(HttpWebRequest req)
            {
                this.req = req;
            }

            public override System.IO.Stream Invoke(IAsyncResult asyncResult)
            {
                return req.EndGetRequestStream(asyncResult);
            }

            public HttpWebRequest req;
        }
        /// <summary>
        /// Continuation run after the body bytes are written: flushes synchronously, then returns
        /// an already completed unit computation.
        /// </summary>
        [Serializable]
        internal sealed class FlushStreamAfterWrite : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal FlushStreamAfterWrite(System.IO.Stream stream)
            {
                this.stream = stream;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                stream.Flush();
                // Zero is the async builder's empty result, so the chain ends here without further
                // work.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public System.IO.Stream stream;
        }
        /// <summary>
        /// Runs computation and then binder in the activation ctxt, so the flush only starts after
        /// the write has completed; a failure in computation skips binder.
        /// </summary>
        [Serializable]
        internal sealed class BindUnitComputation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal BindUnitComputation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
        }
        /// <summary>
        /// Given the request stream, writes the whole byte array and then flushes it.
        /// </summary>
        [Serializable]
        internal sealed class WritePostBytesAsync : FSharpFunc<System.IO.Stream, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal WritePostBytesAsync(byte[] postBytes)
            {
                this.postBytes = postBytes;
            }

            public override FSharpAsync<Unit> Invoke(System.IO.Stream stream)
            {
                // Offset 0 and count postBytes.Length write the entire array; for a 12-byte body
                // that is offset 0, count 12, and a null array throws here when Invoke reads
                // Length.
                var computation = CommonExtensions.AsyncWrite(stream, postBytes, FSharpOption<int>.Some(0), FSharpOption<int>.Some(postBytes.Length));
                var binder = new FlushStreamAfterWrite(stream);
                // MakeAsync defers the bound write-then-flush until the resulting async is run.
                return AsyncPrimitives.MakeAsync(new BindUnitComputation(computation, binder));
            }

            public byte[] postBytes;
        }
        /// <summary>
        /// Wraps the write in a Using block so the stream is disposed after the write and flush
        /// finish or fail.
        /// </summary>
        [Serializable]
        internal sealed class UsePostBytesStream : FSharpFunc<System.IO.Stream, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal UsePostBytesStream(byte[] postBytes)
            {
                this.postBytes = postBytes;
            }

            public override FSharpAsync<Unit> Invoke(System.IO.Stream stream)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using(stream, new WritePostBytesAsync(postBytes));
            }

            public byte[] postBytes;
        }
        /// <summary>
        /// Binds the stream-producing computation to the stream consumer, so writing waits for
        /// EndGetRequestStream to return the stream.
        /// </summary>
        [Serializable]
        internal sealed class BindStreamComputation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal BindStreamComputation(FSharpAsync<System.IO.Stream> computation, FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<System.IO.Stream> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> binder;
        }
        /// <summary>
        /// Builds the full body upload for a fixed byte array: get the request stream, then write,
        /// flush and dispose it.
        /// </summary>
        [Serializable]
        internal sealed class GetStreamAndWritePostBytes : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal GetStreamAndWritePostBytes(HttpWebRequest req, byte[] postBytes)
            {
                this.req = req;
                this.postBytes = postBytes;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // FromBeginEnd turns the Begin/End pair into an async; the null final argument
                // means no extra cancel action is given.
                var streamComputation = FSharpAsync.FromBeginEnd(new BeginRequestStreamForBytes(req), new EndRequestStreamForBytes(req), null);
                var binder = new UsePostBytesStream(postBytes);
                // Nothing touches the request until the returned async runs, since the work sits
                // inside MakeAsync.
                return AsyncPrimitives.MakeAsync(new BindStreamComputation(streamComputation, binder));
            }

            public HttpWebRequest req;
            public byte[] postBytes;
        }
        /// <summary>
        /// Begin half of the request-stream pair used by the caller-supplied writer path; same call
        /// as BeginRequestStreamForBytes.
        /// </summary>
        [Serializable]
        internal sealed class BeginRequestStreamForWrite : FSharpFunc<Tuple<AsyncCallback, object>, IAsyncResult>
        {
            [DebuggerNonUserCode]
            internal BeginRequestStreamForWrite(HttpWebRequest req)
            {
                this.req = req;
            }

            public override IAsyncResult Invoke(Tuple<AsyncCallback, object> tupledArg)
            {
                var callback = tupledArg.Item1;
                var state = tupledArg.Item2;
                return req.BeginGetRequestStream(callback, state);
            }

            public HttpWebRequest req;
        }
        /// <summary>
        /// End half for the caller-supplied writer path, returning the request body stream.
        /// </summary>
        [Serializable]
        internal sealed class EndRequestStreamForWrite : FSharpFunc<IAsyncResult, System.IO.Stream>
        {
            [DebuggerNonUserCode]
            internal EndRequestStreamForWrite(HttpWebRequest req)
            {
                this.req = req;
            }

            public override System.IO.Stream Invoke(IAsyncResult asyncResult)
            {
                return req.EndGetRequestStream(asyncResult);
            }

            public HttpWebRequest req;
        }
        /// <summary>
        /// Flushes the stream after the caller's writer has finished, then completes with unit.
        /// </summary>
        [Serializable]
        internal sealed class FlushWriteStream : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal FlushWriteStream(System.IO.Stream stream)
            {
                this.stream = stream;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                stream.Flush();
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public System.IO.Stream stream;
        }
        /// <summary>
        /// Sequences the caller's write computation before the flush in the same activation.
        /// </summary>
        [Serializable]
        internal sealed class BindFlushComputation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal BindFlushComputation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
        }
        /// <summary>
        /// Runs the caller's writer on the stream and flushes once that write computation has
        /// completed.
        /// </summary>
        [Serializable]
        internal sealed class WriteThenFlushAsync : FSharpFunc<System.IO.Stream, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal WriteThenFlushAsync(FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> writeToStream)
            {
                this.writeToStream = writeToStream;
            }

            public override FSharpAsync<Unit> Invoke(System.IO.Stream stream)
            {
                // The writer is invoked immediately to obtain its computation, but that
                // computation only runs when the bound async is started.
                var computation = writeToStream.Invoke(stream);
                var binder = new FlushWriteStream(stream);
                return AsyncPrimitives.MakeAsync(new BindFlushComputation(computation, binder));
            }

            public FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> writeToStream;
        }
        /// <summary>
        /// Puts the write-and-flush inside a Using block, so the stream is disposed after it,
        /// including when the writer fails.
        /// </summary>
        [Serializable]
        internal sealed class UseWriteStream : FSharpFunc<System.IO.Stream, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal UseWriteStream(FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> writeToStream)
            {
                this.writeToStream = writeToStream;
            }

            public override FSharpAsync<Unit> Invoke(System.IO.Stream stream)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using(stream, new WriteThenFlushAsync(writeToStream));
            }

            public FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> writeToStream;
        }
        /// <summary>
        /// Binds the request-stream computation to the Using consumer, so the writer only receives
        /// the stream once it has been obtained.
        /// </summary>
        [Serializable]
        internal sealed class BindWriteStreamComputation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal BindWriteStreamComputation(FSharpAsync<System.IO.Stream> computation, FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<System.IO.Stream> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> binder;
        }
        /// <summary>
        /// Body upload with a caller-supplied writer: sets KeepAlive, gets the request stream, then
        /// writes, flushes and disposes it.
        /// </summary>
        [Serializable]
        internal sealed class WriteWithKeepAlive : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal WriteWithKeepAlive(HttpWebRequest req, FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> writeToStream)
            {
                this.req = req;
                this.writeToStream = writeToStream;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // This must be set before BeginGetRequestStream, since HttpWebRequest rejects
                // property changes once the request has started.
                req.KeepAlive = true;
                // Same FromBeginEnd adaptation as the byte-array path, with no extra cancel
                // action.
                var streamComputation = FSharpAsync.FromBeginEnd(new BeginRequestStreamForWrite(req), new EndRequestStreamForWrite(req), null);
                var binder = new UseWriteStream(writeToStream);
                return AsyncPrimitives.MakeAsync(new BindWriteStreamComputation(streamComputation, binder));
            }

            public HttpWebRequest req;
            public FSharpFunc<System.IO.Stream, FSharpAsync<Unit>> writeToStream;
        }
        /// <summary>
        /// Begin half of the response pair, passing through FromBeginEnd's callback and state.
        /// </summary>
        [Serializable]
        internal sealed class BeginResponseCall : FSharpFunc<Tuple<AsyncCallback, object>, IAsyncResult>
        {
            [DebuggerNonUserCode]
            internal BeginResponseCall(HttpWebRequest req)
            {
                this.req = req;
            }

            public override IAsyncResult Invoke(Tuple<AsyncCallback, object> tupledArg)
            {
                var callback = tupledArg.Item1;
                var state = tupledArg.Item2;
                return req.BeginGetResponse(callback, state);
            }

            public HttpWebRequest req;
        }
        /// <summary>
        /// End half of the response pair; errors raised by EndGetResponse propagate as the async's
        /// exception.
        /// </summary>
        [Serializable]
        internal sealed class EndResponseCall : FSharpFunc<IAsyncResult, WebResponse>
        {
            [DebuggerNonUserCode]
            internal EndResponseCall(HttpWebRequest req)
            {
                this.req = req;
            }

            public override WebResponse Invoke(IAsyncResult asyncResult)
            {
                return req.EndGetResponse(asyncResult);
            }

            public HttpWebRequest req;
        }
        /// <summary>
        /// Completes the activation at once with the stored response, giving an async that has no
        /// work of its own.
        /// </summary>
        [Serializable]
        internal sealed class ResponseSuccessContinuation : FSharpFunc<AsyncActivation<HttpWebResponse>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal ResponseSuccessContinuation(HttpWebResponse value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<HttpWebResponse> ctxt)
            {
                return ctxt.OnSuccess(value);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public HttpWebResponse value;
        }
        /// <summary>
        /// Converts the WebResponse produced by the request into an HttpWebResponse async.
        /// </summary>
        [Serializable]
        internal sealed class CastToHttpResponse : FSharpFunc<WebResponse, FSharpAsync<HttpWebResponse>>
        {
            [DebuggerNonUserCode]
            internal CastToHttpResponse()
            {
            }

            public override FSharpAsync<HttpWebResponse> Invoke(WebResponse response)
            {
                // A direct cast, so a response that is not an HttpWebResponse throws
                // InvalidCastException and faults the async instead of yielding null.
                var value = (HttpWebResponse)response;
                return AsyncPrimitives.MakeAsync(new ResponseSuccessContinuation(value));
            }
        }
        /// <summary>
        /// Runs the WebResponse computation arg and feeds its result to the cast binder in the same
        /// activation.
        /// </summary>
        [Serializable]
        internal sealed class BindResponseComputation : FSharpFunc<AsyncActivation<HttpWebResponse>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal BindResponseComputation(FSharpAsync<WebResponse> arg, FSharpFunc<WebResponse, FSharpAsync<HttpWebResponse>> binder)
            {
                this.arg = arg;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<HttpWebResponse> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, arg, binder);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<WebResponse> arg;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<WebResponse, FSharpAsync<HttpWebResponse>> binder;
        }
        /// <summary>
        /// Wraps a caller-given WebResponse computation so it yields HttpWebResponse; the response
        /// request happens only when the returned async runs.
        /// </summary>
        [Serializable]
        internal sealed class GetResponseAsync : FSharpFunc<Unit, FSharpAsync<HttpWebResponse>>
        {
            [DebuggerNonUserCode]
            internal GetResponseAsync(FSharpAsync<WebResponse> arg)
            {
                this.arg = arg;
            }

            public override FSharpAsync<HttpWebResponse> Invoke(Unit unitVar)
            {
                // A fresh cast binder is created on each Invoke; it holds no state, so any
                // instance gives the same result.
                FSharpFunc<WebResponse, FSharpAsync<HttpWebResponse>> binder = new CastToHttpResponse();
                return AsyncPrimitives.MakeAsync(new BindResponseComputation(arg, binder));
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<WebResponse> arg;
        }
    }
}
