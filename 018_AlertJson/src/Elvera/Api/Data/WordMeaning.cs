using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>One meaning of a word and its synonyms.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class WordMeaning
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _meaning;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string[] _synonyms;

        public WordMeaning(string meaning, string[] synonyms)
        {
            this._meaning = meaning;
            this._synonyms = synonyms;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string meaning => this._meaning;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string[] synonyms => this._synonyms;

        public static JsonReader<WordMeaning> jsonReader =>
            AlertJson.JsonReaderFactories.wordMeaningReader;
    }
}
