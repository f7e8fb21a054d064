using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>A started checking session: its id, the revision it is at and the categories the user muted.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CapiSessionState
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _sid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _revision;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Elvera.Api.Data.MutedCategory[] _mutedCategories;

        public CapiSessionState(string sid, int revision, Elvera.Api.Data.MutedCategory[] mutedCategories)
        {
            this._sid = sid;
            this._revision = revision;
            this._mutedCategories = mutedCategories;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Sid => this._sid;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int Revision => this._revision;

        /// <summary>The categories the user muted, as the reply to "start" lists them.</summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public Elvera.Api.Data.MutedCategory[] MutedCategories => this._mutedCategories;
    }
}
