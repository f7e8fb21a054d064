using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Api.Data
{
    /// <summary>The result of a background check of a document that is not being checked: its score and how many alerts it has.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class FreeReportCheckResult
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<double> _score;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _alertsCount;

        public FreeReportCheckResult(FSharpOption<double> score, int alertsCount)
        {
            this._score = score;
            this._alertsCount = alertsCount;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<double> Score => this._score;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int AlertsCount => this._alertsCount;
    }
}
