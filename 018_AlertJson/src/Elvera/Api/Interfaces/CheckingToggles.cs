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
        internal bool aei;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aej;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aek;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ael;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aen;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aeo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aep;

        public CheckingToggles(bool contextualSpeller, bool toneDetector, bool clarityChecks, bool capiLatencyMeasurements, bool politenessChecks, bool requesting, bool autoOpen, bool clarityAI)
        {
            this.aei = contextualSpeller;
            this.aej = toneDetector;
            this.aek = clarityChecks;
            this.ael = capiLatencyMeasurements;
            this.aem = politenessChecks;
            this.aen = requesting;
            this.aeo = autoOpen;
            this.aep = clarityAI;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool ContextualSpeller => this.aei;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool ToneDetector => this.aej;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool ClarityChecks => this.aek;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public bool CapiLatencyMeasurements => this.ael;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool PolitenessChecks => this.aem;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public bool Requesting => this.aen;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public bool AutoOpen => this.aeo;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public bool ClarityAI => this.aep;
    }
}
