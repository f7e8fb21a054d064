using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The scores of the writing outcomes.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class OutcomeScores
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _clarity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _correctness;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _engagement;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double _tone;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<double> _styleGuide;

        public OutcomeScores(double clarity, double correctness, double engagement, double tone, FSharpOption<double> styleGuide)
        {
            this._clarity = clarity;
            this._correctness = correctness;
            this._engagement = engagement;
            this._tone = tone;
            this._styleGuide = styleGuide;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public double Clarity => this._clarity;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public double Correctness => this._correctness;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public double Engagement => this._engagement;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public double Tone => this._tone;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<double> StyleGuide => this._styleGuide;

        /// <summary>Reads "Clarity", "Correctness", "Engagement", "Tone" and the optional "Style guide".</summary>
        public static JsonReader<OutcomeScores> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("Clarity", JsonR.@float), new AlertJson.JsonReaderFactories.CorrectnessScoreReader());
    }
}
