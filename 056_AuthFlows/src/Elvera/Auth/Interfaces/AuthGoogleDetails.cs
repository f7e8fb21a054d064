using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>A Google sign-in: the access token that Google gave.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class AuthGoogleDetails
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string accessToken;

        public AuthGoogleDetails(string accessToken)
        {
            this.accessToken = accessToken;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string AccessToken => this.accessToken;
    }
}
