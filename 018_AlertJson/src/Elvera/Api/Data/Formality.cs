using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>How formal the text is.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class Formality
    {
        public static class Tags
        {
            public const int Informal = 0;
            public const int Neutral = 1;
            public const int Formal = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Formality _unique_Informal = new _Informal();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Formality _unique_Neutral = new _Neutral();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Formality _unique_Formal = new _Formal();

        [DebuggerNonUserCode]
        internal Formality()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Formality Informal => _unique_Informal;

        public bool IsInformal => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Formality Neutral => _unique_Neutral;

        public bool IsNeutral => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Formality Formal => _unique_Formal;

        public bool IsFormal => this.Tag == 2;

        [Serializable]
        internal sealed class _Informal : Formality
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _Neutral : Formality
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _Formal : Formality
        {
            public override int Tag => 2;
        }

        public override bool Equals(object obj) => obj is Formality other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
