using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The reply to "start": the session id and the categories the user muted.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CapiStartMessageResponse
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _sid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal MutedCategory[] _mutedCategories;

        public CapiStartMessageResponse(string sid, MutedCategory[] mutedCategories)
        {
            this._sid = sid;
            this._mutedCategories = mutedCategories;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string sid => this._sid;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public MutedCategory[] mutedCategories => this._mutedCategories;
    }
}
