using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Auth.Interfaces;

namespace Elvera.Api.Interfaces
{
    /// <summary>What the auth session signs in with: credentials, or the details of an earlier sign-in.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class AuthSessionCredentials
    {
        public static class Tags
        {
            public const int AuthCredential = 0;
            public const int AuthDetails = 1;
        }

        [DebuggerNonUserCode]
        internal AuthSessionCredentials()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthSessionCredentials NewAuthCredential(AuthCredentialType item) => new AuthCredential(item);

        public bool IsAuthCredential => this is AuthCredential;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AuthSessionCredentials NewAuthDetails(Elvera.Auth.Interfaces.AuthDetails item) => new AuthDetails(item);

        public bool IsAuthDetails => this is AuthDetails;

        [Serializable]
        public sealed class AuthCredential : AuthSessionCredentials
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AuthCredentialType item;

            internal AuthCredential(AuthCredentialType item)
            {
                this.item = item;
            }

            public override int Tag => 0;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public AuthCredentialType Item => this.item;
        }

        [Serializable]
        public sealed class AuthDetails : AuthSessionCredentials
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Elvera.Auth.Interfaces.AuthDetails item;

            internal AuthDetails(Elvera.Auth.Interfaces.AuthDetails item)
            {
                this.item = item;
            }

            public override int Tag => 1;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public Elvera.Auth.Interfaces.AuthDetails Item => this.item;
        }
    }
}
