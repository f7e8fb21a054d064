using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>The user's plan: Free or Premium. A union of cases without fields, one shared instance each.</summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    public sealed class AuthUserType : IEquatable<AuthUserType>, IStructuralEquatable, IComparable<AuthUserType>, IComparable, IStructuralComparable
    {
        public static class Tags
        {
            public const int Free = 0;
            public const int Premium = 1;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        private static readonly AuthUserType _unique_Free = new AuthUserType(Tags.Free);
        private static readonly AuthUserType _unique_Premium = new AuthUserType(Tags.Premium);

        [DebuggerNonUserCode]
        internal AuthUserType(int tag)
        {
            this._tag = tag;
        }

        public int Tag => this._tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthUserType Free => _unique_Free;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AuthUserType Premium => _unique_Premium;

        public bool IsFree => this._tag == 0;

        public bool IsPremium => this._tag == 1;

        public int CompareTo(object obj, IComparer comp) => obj == null ? 1 : this._tag - ((AuthUserType) obj)._tag;

        public int CompareTo(AuthUserType obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int GetHashCode(IEqualityComparer comp) => this._tag;

        public sealed override int GetHashCode() => this._tag;

        public bool Equals(object obj, IEqualityComparer comp) => obj is AuthUserType other && other._tag == this._tag;

        public bool Equals(AuthUserType obj) => this.Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => this.Equals(obj as AuthUserType);
    }
}
