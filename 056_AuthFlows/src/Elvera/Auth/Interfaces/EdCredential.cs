using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>Who signs in: the client's type and subtype (the host application) and its version.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class EdCredential
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string clientType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string clientSubtype;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string clientVersion;

        public EdCredential(string clientType, string clientSubtype, string clientVersion)
        {
            this.clientType = clientType;
            this.clientSubtype = clientSubtype;
            this.clientVersion = clientVersion;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string ClientType => this.clientType;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string ClientSubtype => this.clientSubtype;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string ClientVersion => this.clientVersion;
    }
}
