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
        internal FSharpOption<TurnaroundOption> _instant;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> _threeHours;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> _sixHours;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> _twentyFourHours;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<TurnaroundOption> _threeDays;

        public TurnaroundOptionsList(FSharpOption<TurnaroundOption> instant, FSharpOption<TurnaroundOption> threeHours, FSharpOption<TurnaroundOption> sixHours, FSharpOption<TurnaroundOption> twentyFourHours, FSharpOption<TurnaroundOption> threeDays)
        {
            this._instant = instant;
            this._threeHours = threeHours;
            this._sixHours = sixHours;
            this._twentyFourHours = twentyFourHours;
            this._threeDays = threeDays;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<TurnaroundOption> Instant => this._instant;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<TurnaroundOption> ThreeHours => this._threeHours;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<TurnaroundOption> SixHours => this._sixHours;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<TurnaroundOption> TwentyFourHours => this._twentyFourHours;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<TurnaroundOption> ThreeDays => this._threeDays;

        public static TurnaroundOptionsList fromList(FSharpList<FSharpOption<TurnaroundOption>> options) => AlertJson.JsonReaderFactories.turnaroundOptionsFromList(options);
    }
}
