using System;
using System.Diagnostics;
using Elvera.Auth.DapiApi;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace AuthFlows
{
    /// <summary>The steps of DapiClient.getByUrl: a GET with the session's cookies and CSRF header, then the 200 answer's body read as JSON.</summary>
    internal static class DapiFetchContinuations
    {
        [Serializable]
        internal sealed class CookieFetch<T> : FSharpFunc<Unit, FSharpAsync<FSharpOption<T>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DapiClient @this;
            public AuthDetails auth;
            public string url;
            public JsonReader<T> jsonReader;

            public override FSharpAsync<FSharpOption<T>> Invoke(Unit unitVar)
            {
                this.@this.log.Trace("Getting {0}...", this.url);
                FSharpAsync<Result<HttpResp, Exception>> request = IHttpClientEx.GetWithCookies(IHttpClientEx.WithCsrfHeader(this.@this.http, this.auth.csrfToken), new Uri(this.url),
                    AuthDetails.converToCookies(this.auth.authToken, this.auth.csrfToken, this.auth.tdiToken));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(request, new ReadOkBody<T> { @this = this.@this, url = this.url, jsonReader = this.jsonReader });
            }
        }

        [Serializable]
        internal sealed class ReadOkBody<T> : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<FSharpOption<T>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DapiClient @this;
            public string url;
            public JsonReader<T> jsonReader;

            /// <summary>A failed request, a status other than 200 and a body that does not read all give None.</summary>
            public override FSharpAsync<FSharpOption<T>> Invoke(Result<HttpResp, Exception> response)
            {
                Result<string, Exception> body = Result<HttpResp, Exception>.op_GreaterGreaterEquals(response, FSharpFunc<HttpResp, Result<string, Exception>>.FromConverter(IHttpClientEx.TryGetOk200));
                Exception error;
                if (body is Result<string, Exception>.Ok ok)
                {
                    Result<T, JsonError> read = JsonR.readString(this.jsonReader, ok.Item);
                    if (read is Result<T, JsonError>.Ok value)
                        return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(FSharpOption<T>.Some(value.Item));
                    error = JsonError.toException.Invoke(((Result<T, JsonError>.Error) read).Item);
                }
                else
                {
                    error = ((Result<string, Exception>.Error) body).Item;
                }
                this.@this.log.WarnException("Can't get " + this.url, error);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpOption<T>>(null);
            }
        }
    }
}
