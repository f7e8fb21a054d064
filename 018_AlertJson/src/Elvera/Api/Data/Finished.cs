using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>A "finished" message: the revision is checked, with its score and outcome scores.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Finished
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _revision;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<double> _score;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<OutcomeScores> _outcomeScores;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string[] _dialects;

        public Finished(int revision, FSharpOption<double> score, FSharpOption<OutcomeScores> outcomeScores, string[] dialects)
        {
            this._revision = revision;
            this._score = score;
            this._outcomeScores = outcomeScores;
            this._dialects = dialects;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int Revision => this._revision;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<double> Score => this._score;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<OutcomeScores> OutcomeScores => this._outcomeScores;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string[] Dialects => this._dialects;

        public static JsonReader<Finished> jsonReader => AlertJson.JsonReaderFactories.finishedReader;
    }
}
