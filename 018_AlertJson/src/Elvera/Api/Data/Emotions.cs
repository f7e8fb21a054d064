using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>An "emotions" message: the tones of the text.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Emotions
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<Emotion> _emotions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<bool> _brandTonesEnabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> _institutionLogo;

        public Emotions(FSharpList<Emotion> emotions, FSharpOption<bool> brandTonesEnabled, FSharpOption<string> institutionLogo)
        {
            this._emotions = emotions;
            this._brandTonesEnabled = brandTonesEnabled;
            this._institutionLogo = institutionLogo;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpList<Emotion> emotions => this._emotions;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<bool> brandTonesEnabled => this._brandTonesEnabled;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> institutionLogo => this._institutionLogo;

        public static JsonReader<Emotions> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("emotions", JsonR.listOf(Emotion.jsonReader)), new AlertJson.JsonReaderFactories.EmotionsReader());
    }
}
