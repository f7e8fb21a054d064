using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// What browser sign-in hands back for the code exchange: the code from the callback, the PKCE
    /// code verifier whose challenge the browser was sent with, and the device's TDI token.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class OAuthDetails
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string code;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string codeVerifier;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> tdiToken;

        public OAuthDetails(string code, string codeVerifier, FSharpOption<string> tdiToken)
        {
            this.code = code;
            this.codeVerifier = codeVerifier;
            this.tdiToken = tdiToken;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Code => this.code;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string CodeVerifier => this.codeVerifier;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> TDIToken => this.tdiToken;
    }
}
