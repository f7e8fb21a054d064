using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>The page of the web editor a link opens.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class EditorRedirectParams
    {
        public static class Tags
        {
            public const int ProfileAccount = 0;
            public const int ProfileDialect = 1;
            public const int ProfileDictionary = 2;
            public const int EditorSubscription = 3;
            public const int PaymentMethod = 4;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly EditorRedirectParams _unique_ProfileAccount = new _ProfileAccount();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly EditorRedirectParams _unique_ProfileDialect = new _ProfileDialect();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly EditorRedirectParams _unique_ProfileDictionary = new _ProfileDictionary();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly EditorRedirectParams _unique_EditorSubscription = new _EditorSubscription();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly EditorRedirectParams _unique_PaymentMethod = new _PaymentMethod();

        [DebuggerNonUserCode]
        internal EditorRedirectParams()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static EditorRedirectParams ProfileAccount => _unique_ProfileAccount;

        public bool IsProfileAccount => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static EditorRedirectParams ProfileDialect => _unique_ProfileDialect;

        public bool IsProfileDialect => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static EditorRedirectParams ProfileDictionary => _unique_ProfileDictionary;

        public bool IsProfileDictionary => this.Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static EditorRedirectParams EditorSubscription => _unique_EditorSubscription;

        public bool IsEditorSubscription => this.Tag == 3;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static EditorRedirectParams PaymentMethod => _unique_PaymentMethod;

        public bool IsPaymentMethod => this.Tag == 4;

        [Serializable]
        internal sealed class _ProfileAccount : EditorRedirectParams
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _ProfileDialect : EditorRedirectParams
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _ProfileDictionary : EditorRedirectParams
        {
            public override int Tag => 2;
        }

        [Serializable]
        internal sealed class _EditorSubscription : EditorRedirectParams
        {
            public override int Tag => 3;
        }

        [Serializable]
        internal sealed class _PaymentMethod : EditorRedirectParams
        {
            public override int Tag => 4;
        }

        public override bool Equals(object obj) => obj is EditorRedirectParams other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
