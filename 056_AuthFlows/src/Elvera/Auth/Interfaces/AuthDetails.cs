using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using AuthFlows;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// A signed-in session: the user name it was opened with (empty when the sign-in gave none), the
    /// bramemex auth token, and the CSRF, TDI and auth-policy values that came with it.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class AuthDetails : IEquatable<AuthDetails>, IStructuralEquatable, IComparable<AuthDetails>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string username;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string authToken;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> csrfToken;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> tdiToken;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> elveraAuthPolicy;

        public AuthDetails(string username, string authToken, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken, FSharpOption<string> policy)
        {
            this.username = username;
            this.authToken = authToken;
            this.csrfToken = csrfToken;
            this.tdiToken = tdiToken;
            this.elveraAuthPolicy = policy;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Username => this.username;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string AuthToken => this.authToken;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> CsrfToken => this.csrfToken;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<string> TDIToken => this.tdiToken;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<string> ElveraAuthPolicy => this.elveraAuthPolicy;

        /// <summary>
        /// The cookies of a session: bramemex always, csrf-token and tdi when there are such tokens.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
        public static FSharpList<Tuple<string, string>> converToCookies(string token, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken)
        {
            FSharpList<Tuple<string, string>> csrf = Operators.DefaultArg(OptionModule.Map(new AuthDetailsComparers.CsrfCookieBuilder(), csrfToken), FSharpList<Tuple<string, string>>.Empty);
            FSharpList<Tuple<string, string>> tdi = Operators.DefaultArg(OptionModule.Map(new AuthDetailsComparers.TdiCookieBuilder(), tdiToken), FSharpList<Tuple<string, string>>.Empty);
            return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("bramemex", token), ListModule.Append(csrf, tdi));
        }

        public FSharpList<Tuple<string, string>> toCookies() => converToCookies(this.authToken, this.csrfToken, this.tdiToken);

        public int CompareTo(AuthDetails obj)
        {
            if (this == null)
                return obj == null ? 0 : -1;
            return obj == null ? 1 : AuthDetailsComparers.CompareDetails(this, obj, null);
        }

        public int CompareTo(object obj) => this.CompareTo((AuthDetails) obj);

        public int CompareTo(object obj, IComparer comp)
        {
            AuthDetails other = (AuthDetails) obj;
            if (this == null)
                return other == null ? 0 : -1;
            return other == null ? 1 : AuthDetailsComparers.CompareDetailsWithComparer(comp, this, other, null);
        }

        /// <summary>The fields are folded in last to first, each step as (hash + (acc &lt;&lt; 6) + (acc &gt;&gt; 2)) - 0x61c88647.</summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int num = 0;
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.elveraAuthPolicy) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.tdiToken) + ((num << 6) + (num >> 2)));
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.csrfToken) + ((num << 6) + (num >> 2)));
            num = -1640531527 + ((this.authToken == null ? 0 : this.authToken.GetHashCode()) + ((num << 6) + (num >> 2)));
            return -1640531527 + ((this.username == null ? 0 : this.username.GetHashCode()) + ((num << 6) + (num >> 2)));
        }

        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp)
        {
            AuthDetails other = obj as AuthDetails;
            return other != null
                && string.Equals(this.username, other.username)
                && string.Equals(this.authToken, other.authToken)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.csrfToken, other.csrfToken)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.tdiToken, other.tdiToken)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.elveraAuthPolicy, other.elveraAuthPolicy);
        }

        public bool Equals(AuthDetails obj) => this.Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => this.Equals(obj as AuthDetails);
    }
}
