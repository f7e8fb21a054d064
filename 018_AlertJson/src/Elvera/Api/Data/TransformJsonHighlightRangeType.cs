using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>Which highlight a range is: "main", "focus", or both when the type is absent.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class TransformJsonHighlightRangeType
    {
        public static class Tags
        {
            public const int Main = 0;
            public const int Focus = 1;
            public const int Both = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TransformJsonHighlightRangeType _unique_Main = new _Main();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TransformJsonHighlightRangeType _unique_Focus = new _Focus();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly TransformJsonHighlightRangeType _unique_Both = new _Both();

        [DebuggerNonUserCode]
        internal TransformJsonHighlightRangeType()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static TransformJsonHighlightRangeType Main => _unique_Main;

        public bool IsMain => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static TransformJsonHighlightRangeType Focus => _unique_Focus;

        public bool IsFocus => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static TransformJsonHighlightRangeType Both => _unique_Both;

        public bool IsBoth => this.Tag == 2;

        [Serializable]
        internal sealed class _Main : TransformJsonHighlightRangeType
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _Focus : TransformJsonHighlightRangeType
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _Both : TransformJsonHighlightRangeType
        {
            public override int Tag => 2;
        }

        public override bool Equals(object obj) => obj is TransformJsonHighlightRangeType other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
