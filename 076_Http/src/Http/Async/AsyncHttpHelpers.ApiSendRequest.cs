/*
 * Builds the asynchronous send pipeline from caller-supplied functions that create a request,
 * write its body, get the response and convert it. SendRequestAsync delays a SendRequestClosure
 * and wraps it in TryWithFallbackAsync, whose HttpExceptionFallback turns any exception into a
 * result through ConvertWebException. The closure creates the request, writes the body according
 * to its kind, and only then reads the response. Because the whole closure is delayed inside the
 * try/with, failures in request creation, body writing or response reading all reach the same
 * handler.
 */
using System;
using System.IO;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Http.Async
{
    internal static partial class AsyncHttpHelpers
    {
        /// <summary>
        /// Creates the web request, writes its body if there is one, then reads and converts the response.
        /// </summary>
        internal sealed partial class SendRequestClosure<TTimeout, TRequest, TStream, TResponse>
            : FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>> where TStream : Stream
        {
            /// <summary>
            /// The type parameters let the same pipeline run over whatever request, response,
            /// stream and timeout types the supplied functions use; the constructor only captures
            /// its arguments for Invoke.
            /// </summary>
            internal SendRequestClosure(
                FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest,
                FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody,
                FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream,
                FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse,
                FSharpFunc<TResponse, FSharpAsync<HttpResp>> fromWebResponse,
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

            public override FSharpAsync<Result<HttpResp, Exception>> Invoke(Unit unitVar)
            {
                // Runs when the delayed computation starts, not when the closure is built; the
                // curried create function receives the request and timeout in a single call.
                TRequest webRequest = FSharpFunc<HttpReq, TTimeout>.InvokeFast(createHttpWebRequest, req, timeout);

                FSharpAsync<Unit> bodyWrite;
                switch (req.Body)
                {
                    case CreateBodyType.CreateBodyArray bodyArray:
                    {
                        // The byte array is produced here, eagerly while this step runs, by
                        // invoking the body's factory with unit, passed as null.
                        FSharpFunc<Unit, byte[]> createBytes = bodyArray.item;
                        FSharpAsync<Unit> write = writeBody.Invoke(webRequest).Invoke(createBytes.Invoke(null));
                        FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new AsyncUnitFactory();
                        bodyWrite = AsyncPrimitives.MakeAsync<Unit>(new AsyncUnitBind(write, continuation));
                        break;
                    }

                    case CreateBodyType.CreateBodyStream bodyStream:
                    {
                        // The request's stream callback is wrapped in StreamBodyWriter so it
                        // matches the FSharpFunc over TStream that writeBodyStream expects.
                        FSharpFunc<Stream, FSharpAsync<Unit>> writeStream = bodyStream.item;
                        FSharpAsync<Unit> write = FSharpFunc<TRequest, FSharpFunc<TStream, FSharpAsync<Unit>>>.InvokeFast(
                            writeBodyStream, webRequest, new StreamBodyWriter<TStream>(writeStream));
                        FSharpFunc<Unit, FSharpAsync<Unit>> continuation = new AsyncUnitStartFactory();
                        bodyWrite = AsyncPrimitives.MakeAsync<Unit>(new AsyncUnitBindStep(write, continuation));
                        break;
                    }

                    default:
                        // Any other body kind writes nothing; Zero completes immediately, so the
                        // response read still follows.
                        bodyWrite = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                        break;
                }

                // Response reading is delayed so that getResponse is not invoked until the body
                // write has completed.
                FSharpAsync<Result<HttpResp, Exception>> readResponse =
                    ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Result<HttpResp, Exception>>(
                        new GetResponseStep<TRequest, TResponse>(getResponse, fromWebResponse, webRequest));
                FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>> readResponseThunk = new ComputationThunk(readResponse);

                // Sequences the body write before the response read; the read's result becomes the
                // result of the whole closure.
                return AsyncPrimitives.MakeAsync<Result<HttpResp, Exception>>(new UnitThenResultBind(bodyWrite, readResponseThunk));
            }
        }

        /// <summary>
        /// Maps any exception thrown while sending into the client's error result.
        /// </summary>
        [Serializable]
        internal sealed partial class HttpExceptionFallback : FSharpFunc<Exception, FSharpOption<FSharpAsync<Result<HttpResp, Exception>>>>
        {
            /// <summary>
            /// Handed to ConvertWebException, whose result is returned in place of the exception.
            /// </summary>
            public ApiHttpClient client;

            internal HttpExceptionFallback(ApiHttpClient client)
            {
                this.client = client;
            }

            /// <summary>
            /// Always returns Some, so every exception is treated as handled and none propagates
            /// past the try/with; the caller receives ConvertWebException's result instead.
            /// </summary>
            public override FSharpOption<FSharpAsync<Result<HttpResp, Exception>>> Invoke(Exception exception)
            {
                return FSharpOption<FSharpAsync<Result<HttpResp, Exception>>>.Some(ConvertWebException(client, exception));
            }
        }

        /// <summary>
        /// Runs the computation, falling back to the exception handler on failure.
        /// </summary>
        [Serializable]
        internal sealed partial class TryWithFallbackAsync : FSharpFunc<AsyncActivation<Result<HttpResp, Exception>>, AsyncReturn>
        {
            public ApiHttpClient client;

            /// <summary>
            /// SendRequestAsync passes the delayed SendRequestClosure here, so the whole send runs
            /// under the handler.
            /// </summary>
            public FSharpAsync<Result<HttpResp, Exception>> computation;

            internal TryWithFallbackAsync(ApiHttpClient client, FSharpAsync<Result<HttpResp, Exception>> computation)
            {
                this.client = client;
                this.computation = computation;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<HttpResp, Exception>> ctxt)
            {
                // Starts computation under the given continuation context; any exception it raises
                // is routed to HttpExceptionFallback.
                return AsyncPrimitives.TryWith<Result<HttpResp, Exception>>(ctxt, computation, new HttpExceptionFallback(client));
            }
        }

        /// <summary>
        /// Sends the request as a delayed computation guarded by the exception handler.
        /// </summary>
        [Serializable]
        internal sealed class SendRequestAsync<TTimeout, TRequest, TStream, TResponse>
            : FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>> where TStream : Stream
        {
            /// <summary>
            /// This class has no constructor, so each of these fields must be assigned before
            /// Invoke; all but client are passed unchanged to SendRequestClosure, and client goes
            /// to the exception handler.
            /// </summary>
            public ApiHttpClient client;
            public FSharpFunc<HttpReq, FSharpFunc<TTimeout, TRequest>> createHttpWebRequest;
            public FSharpFunc<TRequest, FSharpFunc<byte[], FSharpAsync<Unit>>> writeBody;
            public FSharpFunc<TRequest, FSharpFunc<FSharpFunc<TStream, FSharpAsync<Unit>>, FSharpAsync<Unit>>> writeBodyStream;
            public FSharpFunc<TRequest, FSharpAsync<TResponse>> getResponse;
            public FSharpFunc<TResponse, FSharpAsync<HttpResp>> fromWebResponse;
            public HttpReq req;
            public TTimeout timeout;

            public override FSharpAsync<Result<HttpResp, Exception>> Invoke(Unit unitVar)
            {
                // Delay keeps request creation from running until the computation starts inside
                // TryWith, so an exception from createHttpWebRequest is also converted instead of
                // being thrown to the caller of Invoke.
                FSharpAsync<Result<HttpResp, Exception>> computation =
                    ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Result<HttpResp, Exception>>(
                        new SendRequestClosure<TTimeout, TRequest, TStream, TResponse>(
                            createHttpWebRequest, writeBody, writeBodyStream, getResponse, fromWebResponse, req, timeout));

                return AsyncPrimitives.MakeAsync<Result<HttpResp, Exception>>(new TryWithFallbackAsync(client, computation));
            }
        }

        /// <summary>
        /// Async body that completes at once by passing the stored result to the context's success
        /// continuation.
        /// </summary>
        [Serializable]
        internal sealed class SuccessResultReturn : FSharpFunc<AsyncActivation<Result<HttpResp, Exception>>, AsyncReturn>
        {
            public Result<HttpResp, Exception> value;

            internal SuccessResultReturn(Result<HttpResp, Exception> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<HttpResp, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Behaves the same as SuccessResultReturn: it hands the stored result to OnSuccess without
        /// further work.
        /// </summary>
        [Serializable]
        internal sealed class ResultCompletion : FSharpFunc<AsyncActivation<Result<HttpResp, Exception>>, AsyncReturn>
        {
            public Result<HttpResp, Exception> value;

            internal ResultCompletion(Result<HttpResp, Exception> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<HttpResp, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }
    }
}
