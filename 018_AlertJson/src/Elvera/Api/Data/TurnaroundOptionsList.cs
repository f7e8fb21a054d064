using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The turnaround options, one place for each type.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TurnaroundOptionsList
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> adi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> adj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> adk;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> adl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> adm;

        public TurnaroundOptionsList(FSharpOption<TurnaroundOption> instant, FSharpOption<TurnaroundOption> threeHours, FSharpOption<TurnaroundOption> sixHours, FSharpOption<TurnaroundOption> twentyFourHours, FSharpOption<TurnaroundOption> threeDays)
        {
            this.adi = instant;
            this.adj = threeHours;
            this.adk = sixHours;
            this.adl = twentyFourHours;
            this.adm = threeDays;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<TurnaroundOption> Instant => this.adi;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<TurnaroundOption> ThreeHours => this.adj;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<TurnaroundOption> SixHours => this.adk;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<TurnaroundOption> TwentyFourHours => this.adl;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<TurnaroundOption> ThreeDays => this.adm;

        public static TurnaroundOptionsList fromList(FSharpList<FSharpOption<TurnaroundOption>> options) => AlertJson.JsonReaderFactories.turnaroundOptionsFromList(options);
    }
}
