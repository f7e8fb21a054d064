using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The user's feedback on an emotion.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class Feedback
    {
        public static class Tags
        {
            public const int Like = 0;
            public const int Dislike = 1;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Feedback _unique_Like = new _Like();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Feedback _unique_Dislike = new _Dislike();

        [DebuggerNonUserCode]
        internal Feedback()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Feedback Like => _unique_Like;

        public bool IsLike => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Feedback Dislike => _unique_Dislike;

        public bool IsDislike => this.Tag == 1;

        [Serializable]
        internal sealed class _Like : Feedback
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _Dislike : Feedback
        {
            public override int Tag => 1;
        }

        public override bool Equals(object obj) => obj is Feedback other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
