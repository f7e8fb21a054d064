using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>Who the text is written for.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class Audience
    {
        public static class Tags
        {
            public const int General = 0;
            public const int Knowledgeable = 1;
            public const int Expert = 2;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Audience _unique_General = new _General();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Audience _unique_Knowledgeable = new _Knowledgeable();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Audience _unique_Expert = new _Expert();

        [DebuggerNonUserCode]
        internal Audience()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Audience General => _unique_General;

        public bool IsGeneral => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Audience Knowledgeable => _unique_Knowledgeable;

        public bool IsKnowledgeable => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Audience Expert => _unique_Expert;

        public bool IsExpert => this.Tag == 2;

        [Serializable]
        internal sealed class _General : Audience
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _Knowledgeable : Audience
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _Expert : Audience
        {
            public override int Tag => 2;
        }

        public override bool Equals(object obj) => obj is Audience other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
