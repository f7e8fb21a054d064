using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The quotation marks the text uses.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class QuotationType
    {
        public static class Tags
        {
            public const int DoubleQuotes = 0;
            public const int SingleQuotes = 1;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly QuotationType _unique_DoubleQuotes = new _DoubleQuotes();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly QuotationType _unique_SingleQuotes = new _SingleQuotes();

        [DebuggerNonUserCode]
        internal QuotationType()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static QuotationType DoubleQuotes => _unique_DoubleQuotes;

        public bool IsDoubleQuotes => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static QuotationType SingleQuotes => _unique_SingleQuotes;

        public bool IsSingleQuotes => this.Tag == 1;

        [Serializable]
        internal sealed class _DoubleQuotes : QuotationType
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _SingleQuotes : QuotationType
        {
            public override int Tag => 1;
        }

        public override bool Equals(object obj) => obj is QuotationType other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
