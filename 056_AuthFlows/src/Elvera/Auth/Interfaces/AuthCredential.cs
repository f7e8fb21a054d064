using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>An e-mail (or user name) and password sign-in, with the device's TDI token.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class AuthCredential
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string emailOrUsername;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string password;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> tdiToken;

        public AuthCredential(string login, string password, FSharpOption<string> tdiToken)
        {
            this.emailOrUsername = login;
            this.password = password;
            this.tdiToken = tdiToken;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string EmailOrUsername => this.emailOrUsername;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Password => this.password;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> TDIToken => this.tdiToken;
    }
}
