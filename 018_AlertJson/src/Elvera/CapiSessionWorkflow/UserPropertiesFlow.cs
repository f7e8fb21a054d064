/*
 * Fetches the user's settings from the DapiSettings address as an asynchronous result.
 * UserPropertiesRequest sends a GET with the session cookie. When the response arrives,
 * FetchSettings takes the body of a 200 reply and hands it to ParseSettings, which reads it as
 * Settings. Failures from the request, the 200 check and the JSON read travel as Exception values
 * in the Result's Error case. The small FSharpFunc classes are the closures these steps need.
 */
using Microsoft.FSharp.Collections;
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Elvera.Json;
using Elvera.Http;
using Elvera.Batteries.Errors;
using Elvera.Api.Data;
using Elvera.Api.DapiApi;
using Elvera.Api.Interfaces;
using Microsoft.FSharp.Control;

namespace Elvera.CapiSessionWorkflow
{
    internal static class UserPropertiesFlow
    {
        [Serializable]
        internal class StringIdentity : FSharpFunc<string, string>
        {
            internal StringIdentity()
            {
            }

            /// <summary>
            /// Used as the continuation for PrintFormatToStringThen in ParseSettings, so the
            /// formatted text comes back unchanged as a plain string.
            /// </summary>
            public override string Invoke(string x) => x;
        }

        [Serializable]
        internal class JsonErrorToText : FSharpFunc<JsonError, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<JsonError, string> formatError;

            internal JsonErrorToText(FSharpFunc<JsonError, string> formatError)
            {
                this.formatError = formatError;
            }

            public override string Invoke(JsonError error) => formatError.Invoke(error);
        }

        [Serializable]
        internal class JsonErrorToException : FSharpFunc<JsonError, Exception>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<JsonError, string> formatError;

            internal JsonErrorToException(FSharpFunc<JsonError, string> formatError)
            {
                this.formatError = formatError;
            }

            /// <summary>
            /// The exception is only created, not thrown; ParseSettings places it in the Error
            /// case.
            /// </summary>
            public override Exception Invoke(JsonError x) => new Exception(formatError.Invoke(x));
        }

        [Serializable]
        internal class ParseSettings : FSharpFunc<string, Result<Settings, Exception>>
        {
            internal ParseSettings()
            {
            }

            public override Result<Settings, Exception> Invoke(string jsonString)
            {
                // Settings.jsonReader decides which JSON is accepted; any failure comes back as a
                // JsonError.
                Result<Settings, JsonError> res = JsonR.readString<Settings>(Settings.jsonReader, jsonString);
                // The "%A" format makes the message F#'s structural print of the JsonError. It is
                // built on every call, even when parsing succeeds.
                FSharpFunc<JsonError, string> f = PrintfModule.PrintFormatToStringThen<string, FSharpFunc<JsonError, string>>(
                    new StringIdentity(),
                    new PrintfFormat<FSharpFunc<JsonError, string>, Unit, string, string, JsonError>("%A"));
                FSharpFunc<JsonError, Exception> go = new JsonErrorToException(new JsonErrorToText(f));

                // Error is tested first, so the cast to Ok below only runs on a success result.
                var error = res as Result<Settings, JsonError>.Error;
                if (error != null) return Result<Settings, Exception>.NewError(go.Invoke(error.Item));

                Result<Settings, JsonError>.Ok ok = (Result<Settings, JsonError>.Ok)res;
                return Result<Settings, Exception>.NewOk(ok.Item);
            }
        }

        [Serializable]
        internal class ExtractOk200 : FSharpFunc<HttpResp, Result<string, Exception>>
        {
            internal ExtractOk200()
            {
            }

            /// <summary>
            /// TryGetOk200 decides which responses count as success and supplies the body text used
            /// as the JSON string.
            /// </summary>
            public override Result<string, Exception> Invoke(HttpResp x) => IHttpClientEx.TryGetOk200(x);
        }

        [Serializable]
        internal class FetchSettings : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<Settings, Exception>>>
        {
            internal FetchSettings()
            {
            }

            public override FSharpAsync<Result<Settings, Exception>> Invoke(Result<HttpResp, Exception> resp)
            {
                FSharpFunc<string, Result<Settings, Exception>> parse = new ParseSettings();
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                FSharpFunc<HttpResp, Result<string, Exception>> extract = new ExtractOk200();
                // The Ok response goes to ExtractOk200; an Error from the request has no HttpResp
                // to pass on and carries through to the end.
                Result<string, Exception> jsonString = Result<HttpResp, Exception>.op_GreaterGreaterEquals<HttpResp, Exception, string>(resp, extract);
                // Parsing runs synchronously here; Return only wraps the finished Result in an
                // async so it can serve as the Bind continuation.
                return builder.Return(Result<string, Exception>.op_GreaterGreaterEquals<string, Exception, Settings>(jsonString, parse));
            }
        }

        [Serializable]
        internal class UserPropertiesRequest : FSharpFunc<Unit, FSharpAsync<Result<Settings, Exception>>>
        {
            /// <summary>
            /// Supplies the logger, HTTP client and config; it and auth must be set before Invoke,
            /// as no constructor assigns them.
            /// </summary>
            public DapiClient @this;
            public AuthDetails auth;

            /// <summary>
            /// The log line and the Uri are made as soon as Invoke is called, not when the async
            /// runs; a malformed DapiSettings value makes new Uri throw here instead of yielding an
            /// Error.
            /// </summary>
            public override FSharpAsync<Result<Settings, Exception>> Invoke(Unit unitVar)
            {
                // The session token goes out as a single cookie named "bramemex"; no other cookies
                // are sent.
                var cookies = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("bramemex", auth.bramemex), FSharpList<Tuple<string, string>>.Empty);

                this.@this.log.Trace<string>("Getting user properties...");
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Result<HttpResp, Exception>, Result<Settings, Exception>>(
                    IHttpClientEx.GetWithCookies(this.@this.http, new Uri(this.@this.config.DapiSettings), cookies),
                    new FetchSettings());
            }
        }
    }
}
