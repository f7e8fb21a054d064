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
        internal string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _emoji;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _confidence;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> _brandToneLabel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> _brandToneDescription;

        public Emotion(string name, string emoji, double confidence, FSharpOption<string> brandToneLabel, FSharpOption<string> brandToneDescription)
        {
            this._name = name;
            this._emoji = emoji;
            this._confidence = confidence;
            this._brandToneLabel = brandToneLabel;
            this._brandToneDescription = brandToneDescription;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string name => this._name;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string emoji => this._emoji;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public double confidence => this._confidence;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<string> brandToneLabel => this._brandToneLabel;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<string> brandToneDescription => this._brandToneDescription;

        public static JsonReader<Emotion> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("name", JsonR.@string), new AlertJson.JsonReaderFactories.EmotionEmojiReader());
    }
}
