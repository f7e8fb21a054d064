using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>A "remove" message: the alert that is gone.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Removed
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<int> _position;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<AlertRemovedHint> _hint;

        public Removed(string id, FSharpOption<int> position, FSharpOption<AlertRemovedHint> hint)
        {
            this._id = id;
            this._position = position;
            this._hint = hint;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string id => this._id;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<int> position => this._position;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<AlertRemovedHint> hint => this._hint;

        public static JsonReader<Removed> jsonReader =>
            AlertJson.JsonReaderFactories.removedReader;
    }
}
