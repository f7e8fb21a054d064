using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>What field the text is in.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class Domain
    {
        public static class Tags
        {
            public const int General = 0;
            public const int Academic = 1;
            public const int Business = 2;
            public const int Technical = 3;
            public const int Casual = 4;
            public const int Creative = 5;
            public const int Mail = 6;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Domain _unique_General = new _General();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Domain _unique_Academic = new _Academic();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Domain _unique_Business = new _Business();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Domain _unique_Technical = new _Technical();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Domain _unique_Casual = new _Casual();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Domain _unique_Creative = new _Creative();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Domain _unique_Mail = new _Mail();

        [DebuggerNonUserCode]
        internal Domain()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Domain General => _unique_General;

        public bool IsGeneral => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Domain Academic => _unique_Academic;

        public bool IsAcademic => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Domain Business => _unique_Business;

        public bool IsBusiness => this.Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static Domain Technical => _unique_Technical;

        public bool IsTechnical => this.Tag == 3;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static Domain Casual => _unique_Casual;

        public bool IsCasual => this.Tag == 4;

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static Domain Creative => _unique_Creative;

        public bool IsCreative => this.Tag == 5;

        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static Domain Mail => _unique_Mail;

        public bool IsMail => this.Tag == 6;

        [Serializable]
        internal sealed class _General : Domain
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _Academic : Domain
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _Business : Domain
        {
            public override int Tag => 2;
        }

        [Serializable]
        internal sealed class _Technical : Domain
        {
            public override int Tag => 3;
        }

        [Serializable]
        internal sealed class _Casual : Domain
        {
            public override int Tag => 4;
        }

        [Serializable]
        internal sealed class _Creative : Domain
        {
            public override int Tag => 5;
        }

        [Serializable]
        internal sealed class _Mail : Domain
        {
            public override int Tag => 6;
        }

        public override bool Equals(object obj) => obj is Domain other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
