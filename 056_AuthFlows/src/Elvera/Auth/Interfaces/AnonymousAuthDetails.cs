using System;
using System.Diagnostics;
using AuthFlows;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// The session that the auth service gives before anyone signs in: its bramemex token, its CSRF
    /// token (sent back as the X-CSRF-Token header), and the TDI and auth-policy values.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class AnonymousAuthDetails
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string authToken;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string csrfToken;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> tdiToken;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> elveraAuthPolicy;

        public AnonymousAuthDetails(string authToken, string csrfToken, FSharpOption<string> tdiToken, FSharpOption<string> policy)
        {
            this.authToken = authToken;
            this.csrfToken = csrfToken;
            this.tdiToken = tdiToken;
            this.elveraAuthPolicy = policy;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string AuthToken => this.authToken;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string CsrfToken => this.csrfToken;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> TDIToken => this.tdiToken;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<string> ElveraAuthPolicy => this.elveraAuthPolicy;

        /// <summary>bramemex and csrf-token, then tdi when there is one.</summary>
        public FSharpList<Tuple<string, string>> toCookies()
        {
            FSharpList<Tuple<string, string>> tdi = Operators.DefaultArg(OptionModule.Map(new AuthDetailsComparers.TdiCookieListBuilder(), this.tdiToken), FSharpList<Tuple<string, string>>.Empty);
            return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("bramemex", this.authToken),
                FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("csrf-token", this.csrfToken), tdi));
        }
    }
}
