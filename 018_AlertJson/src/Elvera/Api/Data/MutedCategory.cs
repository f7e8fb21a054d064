using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>A category the user muted.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class MutedCategory
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _muteCategory;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _description;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal MuteScope _scope;

        public MutedCategory(string muteCategory, string description, MuteScope scope)
        {
            this._muteCategory = muteCategory;
            this._description = description;
            this._scope = scope;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string MuteCategory => this._muteCategory;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Description => this._description;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public MuteScope Scope => this._scope;

        public static JsonReader<MutedCategory> jsonReader => AlertJson.JsonReaderFactories.mutedCategoryReader;
    }
}
