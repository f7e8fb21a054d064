using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>The checks a session asks for.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CheckingToggles
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _contextualSpeller;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _toneDetector;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _clarityChecks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _capiLatencyMeasurements;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _politenessChecks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _requesting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _autoOpen;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _clarityAI;

        public CheckingToggles(bool contextualSpeller, bool toneDetector, bool clarityChecks, bool capiLatencyMeasurements, bool politenessChecks, bool requesting, bool autoOpen, bool clarityAI)
        {
            this._contextualSpeller = contextualSpeller;
            this._toneDetector = toneDetector;
            this._clarityChecks = clarityChecks;
            this._capiLatencyMeasurements = capiLatencyMeasurements;
            this._politenessChecks = politenessChecks;
            this._requesting = requesting;
            this._autoOpen = autoOpen;
            this._clarityAI = clarityAI;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool ContextualSpeller => this._contextualSpeller;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool ToneDetector => this._toneDetector;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool ClarityChecks => this._clarityChecks;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public bool CapiLatencyMeasurements => this._capiLatencyMeasurements;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool PolitenessChecks => this._politenessChecks;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public bool Requesting => this._requesting;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public bool AutoOpen => this._autoOpen;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public bool ClarityAI => this._clarityAI;
    }
}
