using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>An active auth session's status.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AuthSessionStatus
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AuthStatus _authStatus;

        public AuthSessionStatus(AuthStatus authStatus)
        {
            this._authStatus = authStatus;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public AuthStatus AuthStatus => this._authStatus;
    }
}
