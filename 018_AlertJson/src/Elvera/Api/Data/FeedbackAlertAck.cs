using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The server's answer to alert feedback: the outcome scores after it.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class FeedbackAlertAck
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<OutcomeScores> _outcomeScores;

        public FeedbackAlertAck(FSharpOption<OutcomeScores> outcomeScores)
        {
            this._outcomeScores = outcomeScores;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<OutcomeScores> outcomeScores => this._outcomeScores;

        public static JsonReader<FeedbackAlertAck> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.optOptionField("outcomeScores", OutcomeScores.jsonReader), new AlertJson.JsonReaderFactories.FeedbackAlertAckReader());
    }
}
