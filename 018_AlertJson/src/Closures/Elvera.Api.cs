/*
 * Wraps curried F# functions that take strings one at a time, so that each partial application
 * stays inside a known wrapper type. It also declares the async client contracts for
 * authentication and for user settings. Each first-stage wrapper's Invoke applies its inner
 * function to one string and wraps the returned partial function in the next-stage wrapper, and
 * the last stage returns the final string. The Arg and Triple chains have three stages, the Pair
 * and Single chains have two, and the wrappers share no state beyond the function each one holds.
 */
using System;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Closures
{
    /// <summary>
    /// Holds the wrapper classes; each keeps one inner function in a public field and forwards
    /// calls to it.
    /// </summary>
    internal static class FSharpClosures
    {
        /// <summary>
        /// Last stage of the Arg chain: it passes the third string to the inner function and
        /// returns that string result unchanged.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringArg3 : FSharpFunc<string, string>
        {
            /// <summary>
            /// Hidden from the debugger's variable views. The constructor stores its argument here
            /// without a null check, so a null inner function fails with NullReferenceException
            /// only when Invoke runs.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringArg3(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string arg30)
            {
                return this.Inner.Invoke(arg30);
            }
        }

        /// <summary>
        /// Middle stage of the Arg chain, built by ApplyStringArg1.Invoke.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringArg2 : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringArg2(FSharpFunc<string, FSharpFunc<string, string>> inner)
            {
                this.Inner = inner;
            }

            public override FSharpFunc<string, string> Invoke(string arg20)
            {
                // Applying the second string yields a function that still waits for the third.
                FSharpFunc<string, string> next = this.Inner.Invoke(arg20);
                // Rewrapping keeps the returned function typed as this chain's last stage,
                // whatever type the inner function produced.
                return new ApplyStringArg3(next);
            }
        }

        /// <summary>
        /// Entry of the Arg chain. Example: for an inner function that concatenates its three
        /// strings, Invoke("a") gives an ApplyStringArg2, its Invoke("b") gives an ApplyStringArg3,
        /// and that Invoke("c") returns "abc".
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringArg1 : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringArg1(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> inner)
            {
                this.Inner = inner;
            }

            public override FSharpFunc<string, FSharpFunc<string, string>> Invoke(string arg10)
            {
                FSharpFunc<string, FSharpFunc<string, string>> next = this.Inner.Invoke(arg10);
                // Invoke never changes this object and allocates a new wrapper on each call, so
                // one ApplyStringArg1 can be applied to several different first strings
                // independently.
                return new ApplyStringArg2(next);
            }
        }

        /// <summary>
        /// Final stage of the two-stage Pair chain; it forwards the second string and returns the
        /// result.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringPair2 : FSharpFunc<string, string>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringPair2(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string arg20)
            {
                return this.Inner.Invoke(arg20);
            }
        }

        /// <summary>
        /// Entry of the Pair chain: Invoke takes the first string and returns an ApplyStringPair2
        /// around the partly applied inner function, so two calls produce the final string.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringPair1 : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringPair1(FSharpFunc<string, FSharpFunc<string, string>> inner)
            {
                this.Inner = inner;
            }

            public override FSharpFunc<string, string> Invoke(string arg10)
            {
                FSharpFunc<string, string> next = this.Inner.Invoke(arg10);
                return new ApplyStringPair2(next);
            }
        }

        /// <summary>
        /// Final stage of the Triple chain, with the same forwarding as ApplyStringArg3.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringTriple3 : FSharpFunc<string, string>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringTriple3(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string arg30)
            {
                return this.Inner.Invoke(arg30);
            }
        }

        /// <summary>
        /// Middle stage of the Triple chain, created by ApplyStringTriple1.Invoke.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringTriple2 : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringTriple2(FSharpFunc<string, FSharpFunc<string, string>> inner)
            {
                this.Inner = inner;
            }

            public override FSharpFunc<string, string> Invoke(string arg20)
            {
                FSharpFunc<string, string> next = this.Inner.Invoke(arg20);
                return new ApplyStringTriple3(next);
            }
        }

        /// <summary>
        /// Entry of the Triple chain, which has the same three-step shape as the Arg chain but uses
        /// its own wrapper types.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringTriple1 : FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringTriple1(FSharpFunc<string, FSharpFunc<string, FSharpFunc<string, string>>> inner)
            {
                this.Inner = inner;
            }

            public override FSharpFunc<string, FSharpFunc<string, string>> Invoke(string arg10)
            {
                FSharpFunc<string, FSharpFunc<string, string>> next = this.Inner.Invoke(arg10);
                return new ApplyStringTriple2(next);
            }
        }

        /// <summary>
        /// Final stage of the Single chain; it forwards the second string and returns the result.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringSingle2 : FSharpFunc<string, string>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringSingle2(FSharpFunc<string, string> inner)
            {
                this.Inner = inner;
            }

            public override string Invoke(string arg20)
            {
                return this.Inner.Invoke(arg20);
            }
        }

        /// <summary>
        /// Entry of the two-stage Single chain, shaped like the Pair chain: Invoke applies the
        /// first string and wraps the result in ApplyStringSingle2.
        /// </summary>
        [Serializable]
        internal sealed class ApplyStringSingle1 : FSharpFunc<string, FSharpFunc<string, string>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, string>> Inner;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ApplyStringSingle1(FSharpFunc<string, FSharpFunc<string, string>> inner)
            {
                this.Inner = inner;
            }

            public override FSharpFunc<string, string> Invoke(string arg10)
            {
                FSharpFunc<string, string> next = this.Inner.Invoke(arg10);
                return new ApplyStringSingle2(next);
            }
        }
    }
}

namespace Elvera.Api.Interfaces
{
    /// <summary>
    /// Contract for the authentication calls; every member returns an F# async value, so callers
    /// get results by running or awaiting it.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IAuthApiClient
    {
        /// <summary>
        /// Both the login and the user-data fetch return a Result whose error side is an Exception.
        /// Its success side is an AuthStatusInternal that wraps the auth details paired with the
        /// user data.
        /// </summary>
        FSharpAsync<Elvera.Batteries.Errors.Result<AuthStatusInternal<Tuple<AuthDetails, Elvera.Api.Data.AuthUserData>>, Exception>> NewLogIn(AuthCredentialType p0, EdCredential p1);
        FSharpAsync<Elvera.Batteries.Errors.Result<AuthStatusInternal<Tuple<AuthDetails, Elvera.Api.Data.AuthUserData>>, Exception>> GetUserData(AuthDetails p0);
        FSharpAsync<Unit> SetFreemiumGroup(AuthDetails p0);
        /// <summary>
        /// Unlike the other members, LogOut takes a raw token string, and the two extra tokens are
        /// F# options, so None marks the absence of each one separately.
        /// </summary>
        FSharpAsync<Unit> LogOut(string token, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken);
        /// <summary>
        /// The key comes back as an option, so callers must handle None.
        /// </summary>
        FSharpAsync<FSharpOption<string>> GetLimitedLoginKey(AuthDetails p0);
    }

    /// <summary>
    /// Contract for reading user properties and experimental settings. Both calls take an
    /// AuthDetails and return an option, so a missing result arrives as None rather than as a
    /// Result error.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IDapiApiClient
    {
        FSharpAsync<FSharpOption<Elvera.Api.Data.Settings>> GetUserProps(AuthDetails p0);
        FSharpAsync<FSharpOption<Elvera.Api.Data.DapiUserData>> GetUserExperimentalSettings(AuthDetails p0);
    }
}
