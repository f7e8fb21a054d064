using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// The three ways to sign in: e-mail and password, a Google access token, or the code of browser
    /// sign-in. Inside this class the case names hide the record types of the same names, so those
    /// are written fully qualified.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    public abstract class AuthCredentialType
    {
        [DebuggerNonUserCode]
        internal AuthCredentialType()
        {
        }

        public static class Tags
        {
            public const int AuthLoginPassword = 0;
            public const int AuthGoogleDetails = 1;
            public const int OAuthDetails = 2;
        }

        public int Tag => this is OAuthDetails ? Tags.OAuthDetails : this is AuthGoogleDetails ? Tags.AuthGoogleDetails : Tags.AuthLoginPassword;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthCredentialType NewAuthLoginPassword(AuthCredential item) => new AuthLoginPassword(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AuthCredentialType NewAuthGoogleDetails(Elvera.Auth.Interfaces.AuthGoogleDetails item) => new AuthGoogleDetails(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static AuthCredentialType NewOAuthDetails(Elvera.Auth.Interfaces.OAuthDetails item) => new OAuthDetails(item);

        [Serializable]
        [SpecialName]
        public class AuthLoginPassword : AuthCredentialType
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AuthCredential item;

            [DebuggerNonUserCode]
            internal AuthLoginPassword(AuthCredential item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public AuthCredential Item => this.item;
        }

        [Serializable]
        [SpecialName]
        public class AuthGoogleDetails : AuthCredentialType
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Elvera.Auth.Interfaces.AuthGoogleDetails item;

            [DebuggerNonUserCode]
            internal AuthGoogleDetails(Elvera.Auth.Interfaces.AuthGoogleDetails item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public Elvera.Auth.Interfaces.AuthGoogleDetails Item => this.item;
        }

        [Serializable]
        [SpecialName]
        public class OAuthDetails : AuthCredentialType
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Elvera.Auth.Interfaces.OAuthDetails item;

            [DebuggerNonUserCode]
            internal OAuthDetails(Elvera.Auth.Interfaces.OAuthDetails item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public Elvera.Auth.Interfaces.OAuthDetails Item => this.item;
        }
    }
}
