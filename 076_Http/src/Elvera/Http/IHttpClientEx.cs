using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Elvera.Batteries.Errors;
using Elvera.Http.ResponseHandling;
using Http.Async;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Http
{
    /// <summary>The requests that the add-in makes, over any IHttpClient, and the clients that add headers.</summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public static class IHttpClientEx
    {
        private const string FormContentType = "application/x-www-form-urlencoded";
        private const string JsonContentType = "application/json";

        private static FSharpOption<IEnumerable<Tuple<string, string>>> Cookies(IEnumerable<Tuple<string, string>> cookies) =>
            FSharpOption<IEnumerable<Tuple<string, string>>>.Some(cookies);

        public static FSharpAsync<Result<HttpResp, Exception>> Get(this IHttpClient http, Uri uri, FSharpOption<TimeSpan> timeout = null)
        {
            return http.Send(new HttpReq(uri, "GET", null, FSharpList<Tuple<string, string>>.Empty, CreateBodyType.NoBody, null), timeout);
        }

        public static FSharpAsync<Result<HttpResp, Exception>> GetWithCookies(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> cookies, FSharpOption<TimeSpan> timeout = null)
        {
            return http.Send(new HttpReq(uri, "GET", null, FSharpList<Tuple<string, string>>.Empty, CreateBodyType.NoBody, Cookies(cookies)), timeout);
        }

        public static FSharpAsync<Result<HttpResp, Exception>> GetWithCookiesAndQuery(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> cookies, IEnumerable<Tuple<string, string>> query, FSharpOption<TimeSpan> timeout = null)
        {
            return http.Send(new HttpReq(Impl.withQuery(uri, query), "GET", null, FSharpList<Tuple<string, string>>.Empty, CreateBodyType.NoBody, Cookies(cookies)), timeout);
        }

        public static FSharpAsync<Result<HttpResp, Exception>> PostJson(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> headers, string json, FSharpOption<TimeSpan> timeout = null)
        {
            var body = CreateBodyType.NewCreateBodyArray(new AsyncHttpHelpers.JsonBody(json));
            return http.Send(new HttpReq(uri, "POST", JsonContentType, headers, body, null), timeout);
        }

        public static FSharpAsync<Result<HttpResp, Exception>> PostJson(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> headers, IEnumerable<Tuple<string, string>> cookies, string json, FSharpOption<TimeSpan> timeout = null)
        {
            var body = CreateBodyType.NewCreateBodyArray(new AsyncHttpHelpers.JsonBodyCopy(json));
            return http.Send(new HttpReq(uri, "POST", JsonContentType, headers, body, Cookies(cookies)), timeout);
        }

        public static FSharpAsync<Result<HttpResp, Exception>> PostWithCookies(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> cookies, FSharpOption<TimeSpan> timeout = null)
        {
            var body = CreateBodyType.NewCreateBodyArray(new AsyncHttpHelpers.RawPostBody(new byte[0]));
            return http.Send(new HttpReq(uri, "POST", null, FSharpList<Tuple<string, string>>.Empty, body, Cookies(cookies)), timeout);
        }

        public static FSharpAsync<Result<HttpResp, Exception>> PostForm(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> formData, FSharpOption<TimeSpan> timeout = null)
        {
            var body = CreateBodyType.NewCreateBodyArray(new AsyncHttpHelpers.UrlEncodedFormBody(formData));
            return http.Send(new HttpReq(uri, "POST", FormContentType, FSharpList<Tuple<string, string>>.Empty, body, null), timeout);
        }

        public static FSharpAsync<Result<HttpResp, Exception>> PostFormWithCookies(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> cookies, IEnumerable<Tuple<string, string>> formData, FSharpOption<TimeSpan> timeout = null)
        {
            var body = CreateBodyType.NewCreateBodyArray(new AsyncHttpHelpers.UrlEncodedFormBodyRetry(formData));
            return http.Send(new HttpReq(uri, "POST", FormContentType, FSharpList<Tuple<string, string>>.Empty, body, Cookies(cookies)), timeout);
        }

        public static FSharpAsync<Result<HttpResp, Exception>> PostFormWithQueryAndCookies(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> query, IEnumerable<Tuple<string, string>> cookies, IEnumerable<Tuple<string, string>> formData, FSharpOption<TimeSpan> timeout = null)
        {
            var body = CreateBodyType.NewCreateBodyArray(new AsyncHttpHelpers.UrlEncodedFormBodyCopy(formData));
            return http.Send(new HttpReq(Impl.withQuery(uri, query), "POST", FormContentType, FSharpList<Tuple<string, string>>.Empty, body, Cookies(cookies)), timeout);
        }

        /// <summary>A multipart/form-data POST of the form fields and then the file (name of its field, file).</summary>
        public static FSharpAsync<Result<HttpResp, Exception>> PostMultipartForm(this IHttpClient http, Uri uri, IEnumerable<Tuple<string, string>> cookies, IEnumerable<Tuple<string, string>> query, IEnumerable<Tuple<string, string>> formData, Tuple<string, FileInfo> file, FSharpOption<TimeSpan> timeout = null)
        {
            var boundary = "----ElveraFormBoundary" + Guid.NewGuid().ToString("N");
            var writeBody = new AsyncHttpHelpers.WriteMultipartToStream(formData, file.Item1, file.Item2,
                AsyncHttpHelpers.CreateStreamWriter(Encoding.ASCII), AsyncHttpHelpers.CreateStreamWriter(Encoding.UTF8), boundary);
            return http.Send(new HttpReq(Impl.withQuery(uri, query), "POST", "multipart/form-data; boundary=" + boundary,
                FSharpList<Tuple<string, string>>.Empty, CreateBodyType.NewCreateBodyStream(writeBody), Cookies(cookies)), timeout);
        }

        /// <summary>The body of a 200 answer; any other status is an HttpStatusException.</summary>
        public static Result<string, Exception> TryGetOk200(HttpResp resp)
        {
            return resp.IsOk200
                ? Result<string, Exception>.NewOk(resp.ResponseBody)
                : Result<string, Exception>.NewError(new HttpStatusException(resp.StatusCode, resp.ResponseBody));
        }

        /// <summary>A client that sends the X-CSRF-Token header, when there is a token.</summary>
        public static IHttpClient WithCsrfHeader(this IHttpClient http, FSharpOption<string> csrfToken)
        {
            return csrfToken == null ? http : new AsyncHttpHelpers.CsrfTokenClientFactory(http).Invoke(csrfToken.Value);
        }

        /// <summary>A client that sends the client version, container id and origin headers (and the enrollment token's).</summary>
        public static IHttpClient WithOriginHeader(this IHttpClient http, string version, string containerId, string origin, FSharpOption<string> elveraEnrollmentToken)
        {
            return new AsyncHttpHelpers.OriginHeaderClient
            {
                httpClient = http,
                version = version,
                containerId = containerId,
                origin = origin,
                elveraEnrollmentToken = elveraEnrollmentToken
            };
        }
    }
}
