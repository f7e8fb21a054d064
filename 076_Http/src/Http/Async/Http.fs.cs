/*
 * Helpers for an async HTTP client built as F# closure objects over a pluggable IHttpClient.
 * Decorator clients copy each request, append extra headers after the caller's own and forward it
 * with the same timeout. Result helpers either turn an Error into an exception (Unwrap,
 * DeferredAsyncBind) or keep transport failures as values while turning server error replies into
 * ordinary responses (ConvertWebException). Body producers encode strings, form data or raw bytes
 * lazily when invoked, and small continuation steps chain stream writes so that each finishes
 * before the next starts. The static constructor sets a ten-second default timeout and the
 * process-wide TLS protocol set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Http.Async
{
    internal static partial class AsyncHttpHelpers
    {
        /// <summary>
        /// Ten seconds, assigned once in the static constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TimeSpan DefaultTimeout;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static int RequestCount;
        /// <summary>
        /// Extracts the Ok value or throws. An Exception payload is rethrown as is; any other
        /// payload goes through a "%A" format and the F# fail-with-format call, which raises an
        /// exception, so that branch never returns normally. For example, Error 404 fails with the
        /// message "Failure: 404".
        /// </summary>
        internal static T Unwrap<T, F>(Result<T, F> x)
        {
            if (x.IsError)
            {
                var item = ((Result<T, F>.Error) x).Item;
                if (item is Exception exn)
                    throw exn;
                
                return PrintfModule.PrintFormatToStringThenFail<FSharpFunc<F, T>, T>(
                    new PrintfFormat<FSharpFunc<F, T>, Unit, string, T, F>("Failure: %A")
                ).Invoke(item);
            }

            return ((Result<T, F>.Ok) x).Item;
        }

        /// <summary>
        /// Gives the curried shape stream -&gt; text -&gt; async that the write steps below expect,
        /// with the chosen encoding captured in the writer.
        /// </summary>
        internal static FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> CreateStreamWriter(Encoding encoding) => new EncodedLineWriter(encoding);

        /// <summary>
        /// Wraps the exception in an already completed async Error. Nothing is thrown, so callers
        /// can bind on it like any other result.
        /// </summary>
        internal static FSharpAsync<Result<TResult, Exception>> ErrorAsync<TResult>(Exception _arg5)
        {
            var result = Result<TResult, Exception>.NewError(_arg5);
            return AsyncPrimitives.MakeAsync(new SuccessReturn<TResult>(result));
        }

        /// <summary>
        /// WebExceptionStatus.ProtocolError means the server sent a complete response with an error
        /// status. That response is rebuilt through fromWebException and returned as Ok, so callers
        /// read it like any other status code. Every other status (timeouts, name resolution,
        /// connection failures) stays an Error carrying the original exception.
        /// </summary>
        internal static FSharpAsync<Result<HttpResp, Exception>> ConvertWebException(ApiHttpClient @this, Exception _arg5)
        {
            var httpClient = @this;
            if (_arg5 is WebException webException && webException.Status == WebExceptionStatus.ProtocolError)
            {
                var result = Result<HttpResp, Exception>.NewOk(httpClient.fromWebException(webException));
                return AsyncPrimitives.MakeAsync(new SuccessResultReturn(result));
            }
            else
            {
                var result = Result<HttpResp, Exception>.NewError(_arg5);
                return AsyncPrimitives.MakeAsync(new ResultCompletion(result));
            }
        }    

        /// <summary>
        /// Maps a token to a one-element header list whose value is the literal prefix
        /// "enrollment-token " followed by the token, e.g. "abc" gives "enrollment-token abc".
        /// </summary>
        [Serializable]
        internal sealed class EnrollmentTokenHeader : FSharpFunc<string, FSharpList<Tuple<string, string>>> 
        {
            [DebuggerNonUserCode]
            internal EnrollmentTokenHeader()
            {
            }

            public override FSharpList<Tuple<string, string>> Invoke(string token)
            {
                return FSharpList<Tuple<string, string>>.Cons(
                    new Tuple<string, string>("Elvera-Auth-Policy", PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(
                        new PrintfFormat<FSharpFunc<string, string>, Unit, string, string>("enrollment-token %s")
                        ).Invoke(token)), FSharpList<Tuple<string, string>>.Empty);
            }
        }

        /// <summary>
        /// Decorator that adds origin headers (version, container id, origin and optional
        /// enrollment token) to every request. Its fields are public and have no constructor, so
        /// they must all be set before Send is called.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [SpecialName]
        internal sealed class OriginHeaderClient : IHttpClient
        {
            public IHttpClient httpClient;

            public string version;

            public string containerId;

            public string origin;

            public FSharpOption<string> elveraEnrollmentToken;

            /// <summary>
            /// The incoming request is not modified. A new HttpReq copies URL, method, content
            /// type, body and cookies and appends the origin headers after the caller's headers.
            /// Because Seq.append is lazy, the combined sequence is only enumerated when the inner
            /// client reads it.
            /// </summary>
            FSharpAsync<Result<HttpResp, Exception>> IHttpClient.Send(HttpReq req, FSharpOption<TimeSpan> timeout)
            {
                var item = httpClient;
                var uri = req.Url;
                var method = req.Method;
                var contentType = req.ContentType;
                IEnumerable<Tuple<string, string>> headers = req.Headers;
                var originHeaders = HttpReq.CreateOriginHeader(version, containerId, origin, elveraEnrollmentToken);
                return item.Send(
                    new HttpReq(uri, method, contentType, SeqModule.Append<Tuple<string, string>>(headers, originHeaders),
                        req.Body, req.Cookies), timeout);
            }
        }

        /// <summary>
        /// Same decorator as OriginHeaderClient but without a container id, using the short form of
        /// the origin header.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [SpecialName]
        internal sealed class OriginShortHeaderClient : IHttpClient
        {
            public IHttpClient httpClient;

            public string version;

            public string origin;

            public FSharpOption<string> elveraEnrollmentToken;

            /// <summary>
            /// Builds a fresh request with the short origin headers appended after the existing
            /// ones and forwards it with the caller's timeout unchanged.
            /// </summary>
            FSharpAsync<Result<HttpResp, Exception>> IHttpClient.Send(HttpReq req, FSharpOption<TimeSpan> timeout)
            {
                var item = httpClient;
                var uri = req.Url;
                var method = req.Method;
                var contentType = req.ContentType;
                IEnumerable<Tuple<string, string>> headers = req.Headers;
                var originHeaders = HttpReq.CreateOriginShortHeader(version, origin, elveraEnrollmentToken);
                return item.Send(
                    new HttpReq(uri, method, contentType, SeqModule.Append<Tuple<string, string>>(headers, originHeaders),
                        req.Body, req.Cookies), timeout);
            }
        }

        /// <summary>
        /// Decorator that attaches a fixed CSRF token to every request it forwards.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        [SpecialName]
        internal sealed class CsrfTokenHttpClient : IHttpClient
        {
            public IHttpClient httpClient;

            public string token;

            internal CsrfTokenHttpClient(IHttpClient httpClient, string token)
            {
                this.httpClient = httpClient;
                this.token = token;
            }

            /// <summary>
            /// Appends exactly one X-CSRF-Token header after the request's own headers. If the
            /// caller already sent that header, both copies are forwarded.
            /// </summary>
            FSharpAsync<Result<HttpResp, Exception>> IHttpClient.Send(HttpReq req, FSharpOption<TimeSpan> timeout)
            {
                return httpClient.Send(
                    new HttpReq(req.Url, req.Method, req.ContentType,
                        SeqModule.Append<Tuple<string, string>>(req.Headers,
                            SeqModule.Singleton<Tuple<string, string>>(new Tuple<string, string>("X-CSRF-Token", token))),
                        req.Body, req.Cookies), timeout);
            }
        }

        /// <summary>
        /// Partial application of CsrfTokenHttpClient. It holds the inner client, and each Invoke
        /// with a token returns a new decorator over that same inner client.
        /// </summary>
        [Serializable]
        internal sealed class CsrfTokenClientFactory : FSharpFunc<string, IHttpClient>
        {
            public IHttpClient httpClient;

            [DebuggerNonUserCode]
            internal CsrfTokenClientFactory(IHttpClient httpClient)
            {
                this.httpClient = httpClient;
            }

            public override IHttpClient Invoke(string token)
            {
                return new CsrfTokenHttpClient(httpClient, token);
            }
        }

        /// <summary>
        /// Async body that completes at once with the stored value by calling the success
        /// continuation directly.
        /// </summary>
        [Serializable]
        internal sealed class ReturnValueContinuation<T> : FSharpFunc<AsyncActivation<T>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public T value;

            [DebuggerNonUserCode]
            internal ReturnValueContinuation(T value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<T> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Binder that converts a Result into a plain async value. An Error makes Unwrap throw
        /// while this step runs, so the failure reaches the caller as an async exception rather
        /// than a Result.
        /// </summary>
        [Serializable]
        internal sealed class ResultUnwrapper<T, TError> : FSharpFunc<Result<T, TError>, FSharpAsync<T>>
        {
            [DebuggerNonUserCode]
            internal ResultUnwrapper()
            {
            }

            public override FSharpAsync<T> Invoke(Result<T, TError> _arg1)
            {
                var tmp = AsyncHttpHelpers.Unwrap<T, TError>(_arg1);
                return AsyncPrimitives.MakeAsync(new ReturnValueContinuation<T>(tmp));
            }
        }

        /// <summary>
        /// Runs Computation and then passes its Result to binder. This is the bind step of an async
        /// expression, shaped as an activation function.
        /// </summary>
        [Serializable]
        internal sealed class AsyncBindStep<T0, TError> : FSharpFunc<AsyncActivation<T0>, AsyncReturn>
        {
            public FSharpAsync<Result<T0, TError>> Computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<T0, TError>, FSharpAsync<T0>> binder;

            [DebuggerNonUserCode]
            internal AsyncBindStep(FSharpAsync<Result<T0, TError>> computation, FSharpFunc<Result<T0, TError>, FSharpAsync<T0>> binder)
            {
                this.Computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<T0> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, Computation, binder);
            }
        }

        /// <summary>
        /// Turns an Async&lt;Result&lt;T0,TError&gt;&gt; into an Async&lt;T0&gt; that fails on
        /// Error. Invoking it with unit only builds the async; nothing runs until that async is
        /// started.
        /// </summary>
        [Serializable]
        internal sealed class DeferredAsyncBind<T0, TError> : FSharpFunc<Unit, FSharpAsync<T0>>
        {
            public FSharpAsync<Result<T0, TError>> Computation;

            [DebuggerNonUserCode]
            internal DeferredAsyncBind(FSharpAsync<Result<T0, TError>> computation)
            {
                this.Computation = computation;
            }

            public override FSharpAsync<T0> Invoke(Unit unitVar)
            {
                FSharpFunc<Result<T0, TError>, FSharpAsync<T0>> fSharpFunc = new AsyncHttpHelpers.ResultUnwrapper<T0, TError>();
                return AsyncPrimitives.MakeAsync(new AsyncBindStep<T0, TError>(Computation, fSharpFunc));
            }
        }

        /// <summary>
        /// Lazy body producer. The UTF-8 encoding happens on each Invoke, not at construction, so
        /// every send gets a freshly allocated array.
        /// </summary>
        [Serializable]
        internal sealed class StringBodyBytes : FSharpFunc<Unit, byte[]>
        {
            public string bodyString;

            [DebuggerNonUserCode]
            internal StringBodyBytes(string bodyString)
            {
                this.bodyString = bodyString;
            }

            public override byte[] Invoke(Unit _arg1)
            {
                return Encoding.UTF8.GetBytes(bodyString);
            }
        }

        /// <summary>
        /// Encodes the form pairs with Impl.urlEncode and then as UTF-8 bytes, repeating the work
        /// on every invocation.
        /// </summary>
        [Serializable]
        internal sealed class UrlEncodedFormBody : FSharpFunc<Unit, byte[]>
        {
            public IEnumerable<Tuple<string, string>> formData;

            [DebuggerNonUserCode]
            internal UrlEncodedFormBody(IEnumerable<Tuple<string, string>> formData)
            {
                this.formData = formData;
            }

            public override byte[] Invoke(Unit _arg2)
            {
                return Encoding.UTF8.GetBytes(Impl.urlEncode(this.formData));
            }
        }

        /// <summary>
        /// Behaves the same as UrlEncodedFormBody: url-encodes the pairs, then UTF-8 encodes the
        /// resulting string when invoked.
        /// </summary>
        [Serializable]
        internal sealed class UrlEncodedFormBodyRetry : FSharpFunc<Unit, byte[]>
        {
            public IEnumerable<Tuple<string, string>> formData;

            [DebuggerNonUserCode]
            internal UrlEncodedFormBodyRetry(IEnumerable<Tuple<string, string>> formData)
            {
                this.formData = formData;
            }

            public override byte[] Invoke(Unit _arg3)
            {
                return Encoding.UTF8.GetBytes(Impl.urlEncode(this.formData));
            }
        }

        /// <summary>
        /// Same body production as UrlEncodedFormBody, kept as a separate closure type.
        /// </summary>
        [Serializable]
        internal sealed class UrlEncodedFormBodyCopy : FSharpFunc<Unit, byte[]>
        {
            public IEnumerable<Tuple<string, string>> formData;

            [DebuggerNonUserCode]
            internal UrlEncodedFormBodyCopy(IEnumerable<Tuple<string, string>> formData)
            {
                this.formData = formData;
            }

            public override byte[] Invoke(Unit _arg4)
            {
                return Encoding.UTF8.GetBytes(Impl.urlEncode(this.formData));
            }
        }

        /// <summary>
        /// Same body production as UrlEncodedFormBody, kept as a separate closure type.
        /// </summary>
        [Serializable]
        internal sealed class UrlEncodedFormBodyAlt : FSharpFunc<Unit, byte[]>
        {
            public IEnumerable<Tuple<string, string>> formData;

            [DebuggerNonUserCode]
            internal UrlEncodedFormBodyAlt(IEnumerable<Tuple<string, string>> formData)
            {
                this.formData = formData;
            }

            public override byte[] Invoke(Unit _arg5)
            {
                return Encoding.UTF8.GetBytes(Impl.urlEncode(this.formData));
            }
        }

        /// <summary>
        /// Produces the JSON text as UTF-8 bytes on each invocation.
        /// </summary>
        [Serializable]
        internal sealed class JsonBody : FSharpFunc<Unit, byte[]>
        {
            public string jsonString;

            [DebuggerNonUserCode]
            internal JsonBody(string jsonString)
            {
                this.jsonString = jsonString;
            }

            public override byte[] Invoke(Unit _arg6)
            {
                return Encoding.UTF8.GetBytes(jsonString);
            }
        }

        /// <summary>
        /// Same encoding as JsonBody, kept as a separate closure type.
        /// </summary>
        [Serializable]
        internal sealed class JsonBodyCopy : FSharpFunc<Unit, byte[]>
        {
            public string jsonString;

            [DebuggerNonUserCode]
            internal JsonBodyCopy(string jsonString)
            {
                this.jsonString = jsonString;
            }

            public override byte[] Invoke(Unit _arg7)
            {
                return Encoding.UTF8.GetBytes(jsonString);
            }
        }

        /// <summary>
        /// Returns the stored array itself rather than a copy, so changes made to that array after
        /// construction show up in every later body.
        /// </summary>
        [Serializable]
        internal sealed class RawPostBody : FSharpFunc<Unit, byte[]>
        {
            public byte[] postData;

            [DebuggerNonUserCode]
            internal RawPostBody(byte[] postData)
            {
                this.postData = postData;
            }

            public override byte[] Invoke(Unit _arg8)
            {
                return postData;
            }
        }

        /// <summary>
        /// Async that completes at once with unit. F# represents the unit value as null in compiled
        /// code, which is why null is passed here.
        /// </summary>
        [Serializable]
        internal sealed class CompletedUnitAsync : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal CompletedUnitAsync()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }
        }

        /// <summary>
        /// Binder that ignores its unit input and yields the completed unit async, used as the
        /// final step after a write.
        /// </summary>
        [Serializable]
        internal sealed class DeferredUnitAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal DeferredUnitAsync()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg6)
            {
                return AsyncPrimitives.MakeAsync(new AsyncHttpHelpers.CompletedUnitAsync());
            }
        }

        /// <summary>
        /// Runs computation and then continues with binder, sequencing two unit-returning async
        /// steps.
        /// </summary>
        [Serializable]
        internal sealed class UnitBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal UnitBindStep(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Writes Text to stream through the supplied writer, then finishes with a trivial unit
        /// step. The write async is built when Invoke runs but only executes when the returned
        /// async is started.
        /// </summary>
        [Serializable]
        internal sealed class WriteUtf8Body : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeUtf8To;

            public Stream stream;

            public string Text;

            [DebuggerNonUserCode]
            internal WriteUtf8Body(FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeUtf8To, Stream stream, string text)
            {
                this.writeUtf8To = writeUtf8To;
                this.stream = stream;
                this.Text = text;
            }

            /// <summary>
            /// The writer is curried, so it is applied to the stream first and then to the text,
            /// giving the write computation.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit _arg5)
            {
                var item = writeUtf8To.Invoke(stream).Invoke(Text);
                FSharpFunc<Unit, FSharpAsync<Unit>> fSharpFunc = new AsyncHttpHelpers.DeferredUnitAsync();
                return AsyncPrimitives.MakeAsync(new AsyncHttpHelpers.UnitBindStep(item, fSharpFunc));
            }
        }

        [Serializable]
        internal sealed class UnitBindContinuation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal UnitBindContinuation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Two writes in strict order on one stream: first an empty string through the ASCII
        /// writer, then Text through the UTF-8 writer.
        /// </summary>
        [Serializable]
        internal sealed class WriteAsciiThenUtf8Body : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo;

            public FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeUtf8To;

            public Stream stream;

            public string Text;

            [DebuggerNonUserCode]
            internal WriteAsciiThenUtf8Body(FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeAsciiTo,
                FSharpFunc<Stream, FSharpFunc<string, FSharpAsync<Unit>>> writeUtf8To,
                Stream stream,
                string text)
            {
                this.writeAsciiTo = writeAsciiTo;
                this.writeUtf8To = writeUtf8To;
                this.stream = stream;
                this.Text = text;
            }

            /// <summary>
            /// The UTF-8 write is wrapped as the binder of the ASCII write, so it only starts after
            /// the first write has completed. Swapping the steps would change the order of bytes on
            /// the stream.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit _arg4)
            {
                var item = writeAsciiTo.Invoke(stream).Invoke("");
                FSharpFunc<Unit, FSharpAsync<Unit>> fSharpFunc =
                    new AsyncHttpHelpers.WriteUtf8Body(writeUtf8To, stream, Text);
                return AsyncPrimitives.MakeAsync(new UnitBindContinuation(item, fSharpFunc));
            }
        }

        /// <summary>
        /// Runs once, before the first use of any static member of this class.
        /// </summary>
        static AsyncHttpHelpers()
        {
            DefaultTimeout = TimeSpan.FromSeconds(10.0);
            // ServicePointManager.SecurityProtocol applies to the whole process, so this enables
            // TLS 1.0, 1.1 and 1.2 for every WebRequest-based connection made afterwards, not only
            // those made through these helpers.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
        }
    }
}
