/*
 * Builds an async fetch that sends a cookie-authenticated GET request and turns the reply into an
 * optional value read from JSON. When CookieFetchThunk is invoked with unit, it adds a CSRF
 * header, issues the request, and hands the awaited response to HttpResponseToAsyncOption through
 * AsyncBindContinuation. That binder passes the response through TryGetOk200 and the result
 * through the stored JsonReader via JsonStringReader. It then wraps the outcome in an
 * already-completed async through OptionSuccessContinuation. Any failure in the response, status
 * check or parse becomes None, so callers see no error detail.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Elvera.Api;
using Elvera.Batteries.Errors;

using Ix = Elvera.Api.Interfaces;

using Elvera.Api.DapiApi;
using HttpNs = Elvera.Http;
using JsonNs = Elvera.Json;

namespace Closures {
    static class FetchHelpers {
        /// <summary>
        /// Forwards a JsonError to the wrapped formatter; in this file that formatter is the %A
        /// printer, so the message is F#'s structured text of the error.
        /// </summary>
        [Serializable]
        internal sealed class ErrorMessageFunc : FSharpFunc<JsonNs.JsonError, string> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<JsonNs.JsonError, string> Formatter;
            [System.Diagnostics.DebuggerNonUserCode]
            internal ErrorMessageFunc(FSharpFunc<JsonNs.JsonError, string> formatter) : base() => this.Formatter = formatter;
            public override string Invoke(JsonNs.JsonError error) => Formatter.Invoke(error);
        }
        /// <summary>
        /// Turns a JsonError into a plain Exception whose message is whatever messageFunc yields;
        /// no inner exception or error object is kept.
        /// </summary>
        [Serializable]
        internal sealed class ErrorToExceptionFunc : FSharpFunc<JsonNs.JsonError, Exception> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<JsonNs.JsonError, string> messageFunc;
            [System.Diagnostics.DebuggerNonUserCode]
            internal ErrorToExceptionFunc(FSharpFunc<JsonNs.JsonError, string> messageFunc) : base() => this.messageFunc = messageFunc;
            public override Exception Invoke(JsonNs.JsonError x) => new Exception(messageFunc.Invoke(x));
        }
        /// <summary>
        /// Parses a JSON string with the stored reader and converts a JsonError failure into an
        /// Exception, passing a successful value through unchanged.
        /// </summary>
        [Serializable]
        internal sealed class JsonStringReader<T> : FSharpFunc<string, Result<T, Exception>> {
            public JsonNs.JsonReader<T> jsonReader;
            [System.Diagnostics.DebuggerNonUserCode]
            internal JsonStringReader(JsonNs.JsonReader<T> jsonReader) : base() => this.jsonReader = jsonReader;
            public override Result<T, Exception> Invoke(string jsonString) {
                var reader = jsonReader;
                var json = jsonString;
                var result = JsonNs.JsonR.readString<T>(reader, json);
                // The formatter and mapping are built on every call, even when parsing succeeds,
                // although only the Error branch uses them.
                var formatter = Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<FSharpFunc<JsonNs.JsonError, string>>(new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<JsonNs.JsonError, string>, Microsoft.FSharp.Core.Unit, string, string, JsonNs.JsonError>("%A"));
                FSharpFunc<JsonNs.JsonError, string> messageFunc = new ErrorMessageFunc(formatter);
                var mapping = new ErrorToExceptionFunc(messageFunc);
                // Result has two cases, so anything that is not Error is Ok and the cast on the Ok
                // path cannot fail.
                if (result is Result<T, JsonNs.JsonError>.Error) {
                    var err = (Result<T, JsonNs.JsonError>.Error)result;
                    JsonNs.JsonError j = err.Item;
                    return Result<T, Exception>.NewError(mapping.Invoke(j));
                }
                var ok = (Result<T, JsonNs.JsonError>.Ok)result;
                return Result<T, Exception>.NewOk(ok.Item);
            }
        }
        /// <summary>
        /// Adapts TryGetOk200 to the function shape that the Result &gt;&gt;= operator takes, so
        /// the status check can be chained before parsing.
        /// </summary>
        [Serializable]
        internal sealed class OkBodyExtractor : FSharpFunc<HttpNs.HttpResp, Result<string, Exception>> {
            [System.Diagnostics.DebuggerNonUserCode]
            internal OkBodyExtractor() : base() { }
            public override Result<string, Exception> Invoke(HttpNs.HttpResp x) => HttpNs.IHttpClientEx.TryGetOk200(x);
        }
        /// <summary>
        /// Completes an async immediately with the value fixed at construction; that value may be
        /// null, which is how F# represents None.
        /// </summary>
        [Serializable]
        internal sealed class OptionSuccessContinuation<T> : FSharpFunc<AsyncActivation<FSharpOption<T>>, AsyncReturn> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpOption<T> value;
            [System.Diagnostics.DebuggerNonUserCode]
            internal OptionSuccessContinuation(FSharpOption<T> value) : base() => this.value = value;
            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<T>> ctxt) => ctxt.OnSuccess(value);
        }
        [Serializable]
        internal sealed class HttpResponseToAsyncOption<T> : FSharpFunc<Result<HttpNs.HttpResp, Exception>, FSharpAsync<FSharpOption<T>>> {
            public JsonNs.JsonReader<T> jsonReader;
            [System.Diagnostics.DebuggerNonUserCode]
            internal HttpResponseToAsyncOption(JsonNs.JsonReader<T> jsonReader) : base() => this.jsonReader = jsonReader;
            public override FSharpAsync<FSharpOption<T>> Invoke(Result<HttpNs.HttpResp, Exception> response) {
                var reader = jsonReader;
                var binder = new JsonStringReader<T>(reader);
                // The two >>= steps feed the response into the status check and then the resulting
                // body into the JSON reader.
                var body = Result<HttpNs.HttpResp, Exception>.op_GreaterGreaterEquals<HttpNs.HttpResp, Exception, string>(response, new OkBodyExtractor());
                var parsed = Result<string, Exception>.op_GreaterGreaterEquals<string, Exception, T>(body, binder);
                FSharpOption<T> result;
                if (parsed is Result<T, Exception>.Ok) {
                    var ok = (Result<T, Exception>.Ok) parsed;
                    T item = ok.Item;
                    result = FSharpOption<T>.Some(item);
                } else {
                    // Every failure, whether from the response, status check or parse, collapses
                    // to null (None) here, and its Exception is dropped.
                    result = null;
                }
                return AsyncPrimitives.MakeAsync(new OptionSuccessContinuation<T>(result));
            }
        }
        /// <summary>
        /// Runs the HTTP computation and, when it finishes, passes its Result to binder, continuing
        /// within the same async activation.
        /// </summary>
        [Serializable]
        internal sealed class AsyncBindContinuation<T> : FSharpFunc<AsyncActivation<FSharpOption<T>>, AsyncReturn> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Result<HttpNs.HttpResp, Exception>> computation;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<HttpNs.HttpResp, Exception>, FSharpAsync<FSharpOption<T>>> binder;
            [System.Diagnostics.DebuggerNonUserCode]
            internal AsyncBindContinuation(FSharpAsync<Result<HttpNs.HttpResp, Exception>> computation, FSharpFunc<Result<HttpNs.HttpResp, Exception>, FSharpAsync<FSharpOption<T>>> binder) : base() {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<T>> ctxt) => AsyncPrimitives.Bind<FSharpOption<T>, Result<HttpNs.HttpResp, Exception>>(ctxt, computation, binder);
        }
        /// <summary>
        /// Deferred fetch: nothing is built until Invoke is called. There is no constructor taking
        /// the four fields, so all of them must be set before Invoke.
        /// </summary>
        [Serializable]
        internal sealed class CookieFetchThunk<T> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpOption<T>>> {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public DapiClient @this;
            public Ix.AuthDetails auth;
            public string url;
            public JsonNs.JsonReader<T> jsonReader;
            public override FSharpAsync<FSharpOption<T>> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
                var http = HttpNs.IHttpClientEx.WithCsrfHeader(@this.http, auth.adb);
                var uri = new Uri(url);
                // The three AuthDetails parts become name/value cookie pairs; adb also supplies
                // the CSRF header added above.
                var cookies = (IEnumerable<Tuple<string, string>>)Ix.AuthDetails.converToCookies(auth.ada, auth.adb, auth.adc);
                var computation = HttpNs.IHttpClientEx.GetWithCookies(http, uri, cookies);
                FSharpFunc<Result<HttpNs.HttpResp, Exception>, FSharpAsync<FSharpOption<T>>> binder = new HttpResponseToAsyncOption<T>(jsonReader);
                // The returned async, when started, runs the request computation and then hands
                // its result to the response binder.
                return AsyncPrimitives.MakeAsync(new AsyncBindContinuation<T>(computation, binder));
            }
        }
    }
}
