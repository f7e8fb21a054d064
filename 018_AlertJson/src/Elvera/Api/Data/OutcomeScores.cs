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
        internal double zn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double zo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double zp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double zq;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<double> zr;

        public OutcomeScores(double clarity, double correctness, double engagement, double tone, FSharpOption<double> styleGuide)
        {
            this.zn = clarity;
            this.zo = correctness;
            this.zp = engagement;
            this.zq = tone;
            this.zr = styleGuide;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public double Clarity => this.zn;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public double Correctness => this.zo;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public double Engagement => this.zp;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public double Tone => this.zq;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<double> StyleGuide => this.zr;

        /// <summary>Reads "Clarity", "Correctness", "Engagement", "Tone" and the optional "Style guide".</summary>
        public static JsonReader<OutcomeScores> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("Clarity", JsonR.@float), new AlertJson.JsonReaderFactories.CorrectnessScoreReader());
    }
}
