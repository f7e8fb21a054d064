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
        internal readonly Uri _fj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _fk;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _fl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly IEnumerable<Tuple<string, string>> _fm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly CreateBodyType _fn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<IEnumerable<Tuple<string, string>>> _fo;

        public HttpReq(Uri fj, string fk, string fl, IEnumerable<Tuple<string, string>> fm, CreateBodyType fn, FSharpOption<IEnumerable<Tuple<string, string>>> fo)
        {
            _fj = fj;
            _fk = fk;
            _fl = fl;
            _fm = fm;
            _fn = fn;
            _fo = fo;
        }

        /// <summary>The address, its query included.</summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Uri fj => _fj;

        /// <summary>The method (GET, POST).</summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string fk => _fk;

        /// <summary>The body's content type, null without a body.</summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string fl => _fl;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public IEnumerable<Tuple<string, string>> fm => _fm;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public CreateBodyType fn => _fn;

        /// <summary>The cookies to send.</summary>
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpOption<IEnumerable<Tuple<string, string>>> fo => _fo;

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

        public static FSharpList<Tuple<string, string>> CreateWithHeaders<a>(string clientType, string userAgent, string origin, a appVersion)
        {
            return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("X-Client-Type", clientType),
                FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("User-Agent", userAgent),
                    FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Origin", origin),
                        FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("X-Client-Version", appVersion.ToString()),
                            FSharpList<Tuple<string, string>>.Empty))));
        }
    }
}
