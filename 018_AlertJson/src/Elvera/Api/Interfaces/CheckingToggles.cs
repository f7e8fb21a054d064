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
        internal bool aef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aeg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aeh;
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

        public CheckingToggles(bool contextualSpeller, bool toneDetector, bool clarityChecks, bool capiLatencyMeasurements, bool politenessChecks, bool requesting, bool autoOpen, bool clarityAI)
        {
            this.aef = contextualSpeller;
            this.aeg = toneDetector;
            this.aeh = clarityChecks;
            this.aei = capiLatencyMeasurements;
            this.aej = politenessChecks;
            this.aek = requesting;
            this.ael = autoOpen;
            this.aem = clarityAI;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool ContextualSpeller => this.aef;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool ToneDetector => this.aeg;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool ClarityChecks => this.aeh;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public bool CapiLatencyMeasurements => this.aei;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool PolitenessChecks => this.aej;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public bool Requesting => this.aek;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public bool AutoOpen => this.ael;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public bool ClarityAI => this.aem;
    }
}
