using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>A started checking session: its id and the revision it is at.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CapiSessionState
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _sid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _revision;

        public CapiSessionState(string sid, int revision)
        {
            this._sid = sid;
            this._revision = revision;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Sid => this._sid;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int Revision => this._revision;
    }
}
