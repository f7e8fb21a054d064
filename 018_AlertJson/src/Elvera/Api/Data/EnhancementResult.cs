using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The synonyms of a word: its meanings and its part of speech.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class EnhancementResult
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WordMeaning[] _meanings;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _pos;

        public EnhancementResult(WordMeaning[] meanings, string pos)
        {
            this._meanings = meanings;
            this._pos = pos;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public WordMeaning[] meanings => this._meanings;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string pos => this._pos;

        public static JsonReader<EnhancementResult> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("meanings", JsonR.arrayOf(WordMeaning.jsonReader)), new AlertJson.JsonReaderFactories.EnhancementPosReader());
    }
}
