using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Elvera.Http
{
    /// <summary>
    /// One request: address (with its query), method, content type, headers, body, and the cookies
    /// to send (Some, even when empty, also keeps the cookies that the answer sets).
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class HttpReq
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Uri _url;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _method;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _contentType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly IEnumerable<Tuple<string, string>> _headers;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly CreateBodyType _body;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<IEnumerable<Tuple<string, string>>> _cookies;

        public HttpReq(Uri url, string method, string contentType, IEnumerable<Tuple<string, string>> headers, CreateBodyType body, FSharpOption<IEnumerable<Tuple<string, string>>> cookies)
        {
            _url = url;
            _method = method;
            _contentType = contentType;
            _headers = headers;
            _body = body;
            _cookies = cookies;
        }

        /// <summary>The address, its query included.</summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Uri Url => _url;

        /// <summary>The method (GET, POST).</summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Method => _method;

        /// <summary>The body's content type, null without a body.</summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string ContentType => _contentType;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public IEnumerable<Tuple<string, string>> Headers => _headers;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public CreateBodyType Body => _body;

        /// <summary>The cookies to send.</summary>
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpOption<IEnumerable<Tuple<string, string>>> Cookies => _cookies;

        /// <summary>The Elvera-Auth-Policy header of an enrollment token, when there is one.</summary>
        internal static FSharpList<Tuple<string, string>> CreateEnrollmentHeader(FSharpOption<string> elveraEnrollmentToken)
        {
            return elveraEnrollmentToken == null
                ? FSharpList<Tuple<string, string>>.Empty
                : new global::Http.Async.AsyncHttpHelpers.EnrollmentTokenHeader().Invoke(elveraEnrollmentToken.Value);
        }

        public static FSharpList<Tuple<string, string>> CreateOriginHeader(string version, string containerId, string origin, FSharpOption<string> elveraEnrollmentToken)
        {
            return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("X-Client-Version", version),
                FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("X-Container-Id", containerId),
                    FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Origin", origin),
                        CreateEnrollmentHeader(elveraEnrollmentToken))));
        }

        public static FSharpList<Tuple<string, string>> CreateOriginShortHeader(string version, string origin, FSharpOption<string> elveraEnrollmentToken)
        {
            return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("X-Client-Version", version),
                FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Origin", origin),
                    CreateEnrollmentHeader(elveraEnrollmentToken)));
        }

        public static Tuple<string, string> CreateXApplicationHeader(string appVersion)
        {
            return new Tuple<string, string>("X-Application", appVersion);
        }

        public static FSharpList<Tuple<string, string>> CreateWithHeaders<TVersion>(string clientType, string userAgent, string origin, TVersion appVersion)
        {
            return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("X-Client-Type", clientType),
                FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("User-Agent", userAgent),
                    FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Origin", origin),
                        FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("X-Client-Version", appVersion.ToString()),
                            FSharpList<Tuple<string, string>>.Empty))));
        }
    }
}
