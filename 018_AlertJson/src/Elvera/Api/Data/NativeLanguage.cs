using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>Whether the writer's native language is English.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class NativeLanguage
    {
        public static class Tags
        {
            public const int English = 0;
            public const int NotEnglish = 1;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly NativeLanguage _unique_English = new _English();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly NativeLanguage _unique_NotEnglish = new _NotEnglish();

        [DebuggerNonUserCode]
        internal NativeLanguage()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static NativeLanguage English => _unique_English;

        public bool IsEnglish => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static NativeLanguage NotEnglish => _unique_NotEnglish;

        public bool IsNotEnglish => this.Tag == 1;

        [Serializable]
        internal sealed class _English : NativeLanguage
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _NotEnglish : NativeLanguage
        {
            public override int Tag => 1;
        }

        public override bool Equals(object obj) => obj is NativeLanguage other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
