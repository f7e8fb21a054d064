/*
 * Sends one HTTP request as an F# async workflow whose failures become values rather than thrown
 * exceptions, built from hand-written F# closures. DelayedSendWorkflow wraps SendRequestWithBody
 * in TryWithWorkflow, so any exception caught there goes to ExceptionToResultHandler.
 * SendRequestWithBody builds the platform request from an HttpReq and a timeout, writes the body
 * according to its kind, and then runs SendWebRequest. SendWebRequest gets the response and hands
 * it to ResponseResultMapper, which converts it and binds the value through ResultOkAsync.
 * ApiSendFunction fixes the generic types to HttpWebRequest, Stream and HttpWebResponse and
 * forwards to ApiHttpClient.send.
 */
using System;
using System.IO;
using Elvera.Http;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;

using Unit = Microsoft.FSharp.Core.Unit;
using ExtraTopLevelOperators = Microsoft.FSharp.Core.ExtraTopLevelOperators;
using CreateBodyType = Elvera.Http.CreateBodyType;
using Result = Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>;
using System.Net;


namespace Http.Async
{
    static partial class AsyncHttpHelpers
    {
        internal sealed partial class ResponseResultMapper<TResponse, TResult> : FSharpFunc<TResponse, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>>
        {
            /// <summary>
            /// Keeps only the conversion step; the response itself arrives later through Invoke.
            /// </summary>
            internal ResponseResultMapper(FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse)
            {
                this.fromWebResponse = fromWebResponse;
            }

            /// <summary>
            /// Runs as the continuation of getResponse's async, so it only ever sees a response
            /// that has already been received.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> Invoke(TResponse response)
            {
                // Calling fromWebResponse only builds the conversion async; it runs when the
                // returned workflow is bound.
                FSharpAsync<TResult> valueAsync = fromWebResponse.Invoke(response);
                // Each converted value is passed to ResultOkAsync, so this path yields a success
                // result; exceptions from the conversion are left to the surrounding
                // TryWithWorkflow.
                FSharpFunc<TResult, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>> okBinder = new AsyncHttpHelpers.ResultOkAsync<TResult>();
                return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>(new AsyncHttpHelpers.BindAsyncActivation<TResult>(valueAsync, okBinder));
            }
        }

        /// <summary>
        /// Generic bind step: runs computation in the given activation, then runs binder on its
        /// value, and the binder's result completes the activation.
        /// </summary>
        [Serializable]
        internal sealed class BindStep<TResult, TValue> : FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<TResult, Exception>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<TValue> computation;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<TValue, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>> binder;

            internal BindStep(FSharpAsync<TValue> computation, FSharpFunc<TValue, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// AsyncPrimitives.Bind passes ctxt along, so cancellation and the error continuation
            /// carry into both parts.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Batteries.Errors.Result<TResult, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Elvera.Batteries.Errors.Result<TResult, Exception>, TValue>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Response half of the send, run after the body has been written; it captures the
        /// already-built request rather than building one.
        /// </summary>
        [Serializable]
        internal sealed class SendWebRequest<TResult, TRequest, TResponse>
            : FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>>
        {
            /// <summary>
            /// Starts the response exchange for the captured request.
            /// </summary>
            public FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse;
            /// <summary>
            /// Turns the raw response into the caller's result type.
            /// </summary>
            public FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse;
            /// <summary>
            /// The request built by createHttpWebRequest in SendRequestWithBody, shared with the
            /// body-writing step.
            /// </summary>
            public TRequest webHttpReq;
            internal SendWebRequest(
                FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse,
                FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse,
                TRequest webHttpReq)
            {
                this.getResponse = getResponse;
                this.fromWebResponse = fromWebResponse;
                this.webHttpReq = webHttpReq;
            }

            /// <summary>
            /// Invoked through Delay, so getResponse is not called until this step actually starts,
            /// which is after the body write.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> Invoke(Unit unit)
            {
                FSharpAsync<TResponse> responseAsync = getResponse.Invoke(webHttpReq);
                FSharpFunc<TResponse, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>> mapper = new AsyncHttpHelpers.ResponseResultMapper<TResponse, TResult>(fromWebResponse);
                // The default async builder's Bind waits for the response and then passes it to
                // the mapper.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<TResponse, Elvera.Batteries.Errors.Result<TResult, Exception>>(responseAsync, mapper);
            }
        }

        /// <summary>
        /// Wraps an already-built async as a unit continuation; the unit argument is ignored and
        /// the same computation2 instance is returned on every call.
        /// </summary>
        [Serializable]
        internal sealed class ReturnComputation<TResult> : FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> computation2;
            internal ReturnComputation(FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> computation2)
            {
                this.computation2 = computation2;
            }

            /// <summary>
            /// Lets a finished body write lead straight into the prebuilt response computation.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> Invoke(Unit unit)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs a unit-returning computation to completion and only then starts part2; used to
        /// order body writing before the response step.
        /// </summary>
        [Serializable]
        internal sealed class SequenceStep<TResult> : FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<TResult, Exception>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>> part2;

            internal SequenceStep(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            /// <summary>
            /// Bind discards nothing of value here: computation1 yields unit, which part2 receives
            /// and ignores.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Batteries.Errors.Result<TResult, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Elvera.Batteries.Errors.Result<TResult, Exception>, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Builds the request and the whole write-then-read sequence when invoked; TStream is
        /// limited to Stream so the caller's Stream callback can be adapted to it.
        /// </summary>
        [Serializable]
        internal sealed class SendRequestWithBody<TResult, TTimeout, TRequest, TStream, TResponse>
            : FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>>
            where TStream : Stream
        {
            /// <summary>
            /// Curried: takes the HttpReq, then the timeout, and returns the request object.
            /// </summary>
            public FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest;
            /// <summary>
            /// Curried: the request, then the full body bytes, returning the async that writes
            /// them.
            /// </summary>
            public FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody;
            // b, (c -> Async<unit>) -> Async<unit>
            public FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream;
            /// <summary>
            /// Takes the same request object that the body was written to.
            /// </summary>
            public FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse;
            public FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse;
            public HttpReq req;
            /// <summary>
            /// Passed untouched to createHttpWebRequest; this code never reads it.
            /// </summary>
            public TTimeout timeout;

            internal SendRequestWithBody(
                FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest,
                FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody,
                FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream,
                FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse,
                FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse,
                HttpReq req,
                TTimeout timeout)
            {
                this.createHttpWebRequest = createHttpWebRequest;
                this.writeBody = writeBody;
                this.writeBodyStream = writeBodyStream;
                this.getResponse = getResponse;
                this.fromWebResponse = fromWebResponse;
                this.req = req;
                this.timeout = timeout;
            }

            /// <summary>
            /// Because this runs inside Delay under TryWithWorkflow, exceptions thrown while
            /// building the request or the body arrive there instead of escaping to the caller.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> Invoke(Unit unit)
            {
                // InvokeFast applies both curried arguments in one call when the closure supports
                // it.
                TRequest webRequest = FSharpFunc<HttpReq, TTimeout>.InvokeFast(createHttpWebRequest, req, timeout);
                FSharpAsync<Unit> writeBodyAsync;

                var bodyType = req.Body;
                // Three cases follow: an array body, a stream body, or any other body kind, which
                // writes nothing.
                var matchValue = bodyType;
                if (matchValue is CreateBodyType.CreateBodyArray)
                {
                    CreateBodyType.CreateBodyArray arrayBody = (CreateBodyType.CreateBodyArray)(object)bodyType;
                    // The bytes come from a factory, so they are produced here when the workflow
                    // starts, not when the HttpReq was made.
                    FSharpFunc<Unit, byte[]> createBytes = arrayBody.item;
                    // Unit is passed as null, which is how F# represents the unit value.
                    FSharpAsync<Unit> writeAsync = writeBody.Invoke(webRequest).Invoke(createBytes.Invoke(null));
                    FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new AsyncHttpHelpers.BodyWriteCompletion();
                    // BindUnit runs the byte write and then the BodyWriteCompletion continuation.
                    writeBodyAsync = AsyncPrimitives.MakeAsync<Unit>(new AsyncHttpHelpers.BindUnit(writeAsync, continuation));
                }
                else if (matchValue is CreateBodyType.CreateBodyStream)
                {
                    CreateBodyType.CreateBodyStream streamBody = (CreateBodyType.CreateBodyStream)(object)bodyType;
                    // The caller's callback expects a plain Stream, while writeBodyStream hands
                    // out a TStream.
                    FSharpFunc<Stream, FSharpAsync<Unit>> writeToStream = streamBody.item;
                    // StreamFuncAdapter wraps the Stream callback as a TStream callback so
                    // writeBodyStream can call it with the request's stream.
                    FSharpAsync<Unit> writeAsync = FSharpFunc<TRequest, FSharpFunc<TStream, FSharpAsync<Unit>>>.InvokeFast(writeBodyStream, webRequest, new AsyncHttpHelpers.StreamFuncAdapter<TStream>(writeToStream));
                    FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new AsyncHttpHelpers.StreamWriteCompletion();
                    // BindUnitSequence runs the stream write and then the StreamWriteCompletion
                    // continuation.
                    writeBodyAsync = AsyncPrimitives.MakeAsync<Unit>(new AsyncHttpHelpers.BindUnitSequence(writeAsync, continuation));
                }
                else
                {
                    // Zero is an async that completes at once with unit, so a request with no body
                    // goes straight to the response step.
                    writeBodyAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }

                // Delay keeps getResponse from being called until this computation runs, that is
                // after writeBodyAsync has completed.
                var responseAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Elvera.Batteries.Errors.Result<TResult, Exception>>(new AsyncHttpHelpers.SendWebRequest<TResult, TRequest, TResponse>(getResponse, fromWebResponse, webRequest));
                FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>> responseStep = new AsyncHttpHelpers.ReturnComputation<TResult>(responseAsync);
                // The resulting order is: build request (already done), write body, get response,
                // convert.
                return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>(new AsyncHttpHelpers.SequenceStep<TResult>(writeBodyAsync, responseStep));
            }
        }

        /// <summary>
        /// Turns any caught exception into an error workflow through ErrorAsync.
        /// </summary>
        [Serializable]
        internal sealed class ExceptionToResultHandler<TResult> : FSharpFunc<Exception, FSharpOption<FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>>>
        {
            internal ExceptionToResultHandler()
            {
            }
            
            /// <summary>
            /// Always returns Some, so this handler never passes an exception on.
            /// </summary>
            public override FSharpOption<FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>> Invoke(Exception edi)
            {
                return FSharpOption<FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>>.Some(AsyncHttpHelpers.ErrorAsync<TResult>(edi));
            }
        }

        /// <summary>
        /// Activation-level try/with around the whole send computation, using
        /// ExceptionToResultHandler as the filter.
        /// </summary>
        [Serializable]
        internal sealed class TryWithWorkflow<TResult> : FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<TResult, Exception>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> computation;

            internal TryWithWorkflow(FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> computation)
            {
                this.computation = computation;
            }

            /// <summary>
            /// A new handler is created on each invocation; it holds no state, so this only costs
            /// an allocation.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Batteries.Errors.Result<TResult, Exception>> ctxt)
            {
                return AsyncPrimitives.TryWith<Elvera.Batteries.Errors.Result<TResult, Exception>>(ctxt, computation, new ExceptionToResultHandler<TResult>());
            }
        }

        /// <summary>
        /// Entry workflow for one send: it captures everything needed and does no work until the
        /// returned async is started.
        /// </summary>
        [Serializable]
        internal sealed class DelayedSendWorkflow<TResult, TTimeout, TRequest, TStream, TResponse>
            : FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>>
            where TStream : Stream
        {
            public FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest;
            public FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody;
            // b, (c -> Async<unit>) -> Async<unit>
            public FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream;
            public FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse;
            public FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse;
            public HttpReq req;
            public TTimeout timeout;

            internal DelayedSendWorkflow(
                FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest,
                FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody,
                FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream,
                FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse,
                FSharpFunc<TResponse, FSharpAsync<TResult>> fromWebResponse,
                HttpReq req,
                TTimeout timeout)
            {
                this.createHttpWebRequest = createHttpWebRequest;
                this.writeBody = writeBody;
                this.writeBodyStream = writeBodyStream;
                this.getResponse = getResponse;
                this.fromWebResponse = fromWebResponse;
                this.req = req;
                this.timeout = timeout;
            }

            /// <summary>
            /// Each invocation builds a fresh SendRequestWithBody, so running the workflow twice
            /// creates and sends two separate requests.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> Invoke(Unit unit)
            {
                // Delay defers building the request until the try/with below is active.
                FSharpAsync<Elvera.Batteries.Errors.Result<TResult, Exception>> sendAsync = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Elvera.Batteries.Errors.Result<TResult, Exception>>(new AsyncHttpHelpers.SendRequestWithBody<TResult, TTimeout, TRequest, TStream, TResponse>(createHttpWebRequest, writeBody, writeBodyStream, getResponse, fromWebResponse, req, timeout));
                // MakeAsync turns the activation function into an FSharpAsync value that can be
                // composed or started.
                return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<TResult, Exception>>(new AsyncHttpHelpers.TryWithWorkflow<TResult>(sendAsync));
            }
        }


        /// <summary>
        /// Completes the activation at once with a stored result, without any asynchronous wait.
        /// </summary>
        [Serializable]
        internal sealed class SuccessReturn<TResult> : FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<TResult, Exception>>, AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Batteries.Errors.Result<TResult, Exception> value;

            internal SuccessReturn(Elvera.Batteries.Errors.Result<TResult, Exception> value)
            {
                this.value = value;
            }

            /// <summary>
            /// Only the success continuation is used; a stored error result is still delivered as a
            /// success value.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Batteries.Errors.Result<TResult, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }


        /// <summary>
        /// Two-argument closure over an ApiHttpClient and its five transport functions;
        /// OptimizedClosures lets callers pass the request and the timeout in one call.
        /// </summary>
        [Serializable]
        internal sealed class ApiSendFunction : OptimizedClosures.FSharpFunc<HttpReq, FSharpOption<TimeSpan>, FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public ApiHttpClient @this;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>> createHttpWebRequest;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>> getResponse;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>> fromWebResponse;

            internal ApiSendFunction(ApiHttpClient @this, FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>> createHttpWebRequest, FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody, FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream, FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>> getResponse, FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>> fromWebResponse)
            {
                this.@this = @this;
                this.createHttpWebRequest = createHttpWebRequest;
                this.writeBody = writeBody;
                this.writeBodyStream = writeBodyStream;
                this.getResponse = getResponse;
                this.fromWebResponse = fromWebResponse;
            }

            /// <summary>
            /// Receives the request and the optional timeout together, instead of as two curried
            /// calls.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> Invoke(HttpReq req, FSharpOption<TimeSpan> timeout)
            {
                // Fixes TTimeout to an optional TimeSpan, the request to HttpWebRequest, the
                // stream to Stream and the response to HttpWebResponse.
                return this.@this.send<FSharpOption<TimeSpan>, HttpWebRequest, Stream, HttpWebResponse>(createHttpWebRequest, writeBody, writeBodyStream, getResponse, fromWebResponse, req, timeout);
            }
        }

        [Serializable]
        internal sealed partial class ApiSendTupleFunction : FSharpFunc<Tuple<FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, HttpWebRequest>>, FSharpFunc<HttpWebRequest, FSharpFunc<byte[], FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpFunc<FSharpFunc<Stream, FSharpAsync<Unit>>, FSharpAsync<Unit>>>, FSharpFunc<HttpWebRequest, FSharpAsync<HttpWebResponse>>, FSharpFunc<HttpWebResponse, FSharpAsync<HttpResp>>>, FSharpFunc<HttpReq, FSharpFunc<FSharpOption<TimeSpan>, FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>>>>>
        {
            /// <summary>
            /// The client instance whose send is reached once the tuple of transport functions is
            /// supplied.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public ApiHttpClient @this;
        }
    }
}
