using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>How soon a proofread text comes back.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class TurnaroundOptionType
    {
        public static class Tags
        {
            public const int Instant = 0;
            public const int ThreeHours = 1;
            public const int SixHours = 2;
            public const int TwentyFourHours = 3;
            public const int ThreeDays = 4;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TurnaroundOptionType _unique_Instant = new _Instant();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TurnaroundOptionType _unique_ThreeHours = new _ThreeHours();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TurnaroundOptionType _unique_SixHours = new _SixHours();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TurnaroundOptionType _unique_TwentyFourHours = new _TwentyFourHours();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TurnaroundOptionType _unique_ThreeDays = new _ThreeDays();

        [DebuggerNonUserCode]
        internal TurnaroundOptionType()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static TurnaroundOptionType Instant => _unique_Instant;

        public bool IsInstant => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static TurnaroundOptionType ThreeHours => _unique_ThreeHours;

        public bool IsThreeHours => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static TurnaroundOptionType SixHours => _unique_SixHours;

        public bool IsSixHours => this.Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static TurnaroundOptionType TwentyFourHours => _unique_TwentyFourHours;

        public bool IsTwentyFourHours => this.Tag == 3;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static TurnaroundOptionType ThreeDays => _unique_ThreeDays;

        public bool IsThreeDays => this.Tag == 4;

        [Serializable]
        internal sealed class _Instant : TurnaroundOptionType
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _ThreeHours : TurnaroundOptionType
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _SixHours : TurnaroundOptionType
        {
            public override int Tag => 2;
        }

        [Serializable]
        internal sealed class _TwentyFourHours : TurnaroundOptionType
        {
            public override int Tag => 3;
        }

        [Serializable]
        internal sealed class _ThreeDays : TurnaroundOptionType
        {
            public override int Tag => 4;
        }

        public override bool Equals(object obj) => obj is TurnaroundOptionType other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);

        /// <summary>The type named by its case name, or None.</summary>
        public static FSharpFunc<string, FSharpOption<TurnaroundOptionType>> fromString => new AlertJson.JsonReaderFactories.TurnaroundOptionTypeParser();

        /// <summary>The case name, as the service and the tracking take it.</summary>
        public string asString() => Elvera.Batteries.Union.UnionExt.toString(this);

        public static string asTracking(TurnaroundOptionType type) => type.asString();
    }
}
