using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The English dialect a proofreader writes in.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class Dialect
    {
        public static class Tags
        {
            public const int American = 0;
            public const int British = 1;
            public const int Canadian = 2;
            public const int Australian = 3;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Dialect _unique_American = new _American();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Dialect _unique_British = new _British();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Dialect _unique_Canadian = new _Canadian();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Dialect _unique_Australian = new _Australian();

        [DebuggerNonUserCode]
        internal Dialect()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Dialect American => _unique_American;

        public bool IsAmerican => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Dialect British => _unique_British;

        public bool IsBritish => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Dialect Canadian => _unique_Canadian;

        public bool IsCanadian => this.Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static Dialect Australian => _unique_Australian;

        public bool IsAustralian => this.Tag == 3;

        [Serializable]
        internal sealed class _American : Dialect
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _British : Dialect
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _Canadian : Dialect
        {
            public override int Tag => 2;
        }

        [Serializable]
        internal sealed class _Australian : Dialect
        {
            public override int Tag => 3;
        }

        public override bool Equals(object obj) => obj is Dialect other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
