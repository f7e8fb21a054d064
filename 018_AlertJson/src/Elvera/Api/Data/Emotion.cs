using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>A tone found in the text.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Emotion
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string abr;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _emoji;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double abs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> abt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> abu;

        public Emotion(string name, string emoji, double confidence, FSharpOption<string> brandToneLabel, FSharpOption<string> brandToneDescription)
        {
            this.abr = name;
            this._emoji = emoji;
            this.abs = confidence;
            this.abt = brandToneLabel;
            this.abu = brandToneDescription;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string name => this.abr;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string emoji => this._emoji;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public double confidence => this.abs;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<string> brandToneLabel => this.abt;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<string> brandToneDescription => this.abu;

        public static JsonReader<Emotion> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("name", JsonR.@string), new AlertJson.JsonReaderFactories.EmotionEmojiReader());
    }
}
