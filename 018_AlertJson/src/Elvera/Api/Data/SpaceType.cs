using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The spaces after a sentence.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class SpaceType
    {
        public static class Tags
        {
            public const int OneSpace = 0;
            public const int TwoSpaces = 1;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SpaceType _unique_OneSpace = new _OneSpace();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SpaceType _unique_TwoSpaces = new _TwoSpaces();

        [DebuggerNonUserCode]
        internal SpaceType()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static SpaceType OneSpace => _unique_OneSpace;

        public bool IsOneSpace => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static SpaceType TwoSpaces => _unique_TwoSpaces;

        public bool IsTwoSpaces => this.Tag == 1;

        [Serializable]
        internal sealed class _OneSpace : SpaceType
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _TwoSpaces : SpaceType
        {
            public override int Tag => 1;
        }

        public override bool Equals(object obj) => obj is SpaceType other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
