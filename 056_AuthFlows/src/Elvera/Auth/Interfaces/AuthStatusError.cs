using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// Why the auth service gave no signed-in user. The cases without fields are shared instances of
    /// this class that differ by tag; the two with fields are the nested classes. Tags 4 to 6 (proxy,
    /// too many attempts, any other answer) are the ones that keep the user signed in (see
    /// AuthStatusInternal.ShouldLogout). Inside this class the case AuthUserNotAuthorized hides the
    /// type of the same name, so that type is written fully qualified.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class AuthStatusError : IEquatable<AuthStatusError>, IStructuralEquatable, IComparable<AuthStatusError>, IComparable, IStructuralComparable
    {
        public static class Tags
        {
            public const int AuthUserNotFound = 0;
            public const int AuthUserNotAuthorized = 1;
            public const int AuthStandWithUkraine = 2;
            public const int AuthClientPolicyViolation = 3;
            public const int AuthProxyAuthenticationRequired = 4;
            public const int AuthTooManyAttempts = 5;
            public const int AuthOtherError = 6;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        private static readonly AuthStatusError _unique_AuthUserNotFound = new AuthStatusError(Tags.AuthUserNotFound);
        private static readonly AuthStatusError _unique_AuthStandWithUkraine = new AuthStatusError(Tags.AuthStandWithUkraine);
        private static readonly AuthStatusError _unique_AuthClientPolicyViolation = new AuthStatusError(Tags.AuthClientPolicyViolation);
        private static readonly AuthStatusError _unique_AuthProxyAuthenticationRequired = new AuthStatusError(Tags.AuthProxyAuthenticationRequired);
        private static readonly AuthStatusError _unique_AuthTooManyAttempts = new AuthStatusError(Tags.AuthTooManyAttempts);

        [DebuggerNonUserCode]
        internal AuthStatusError(int tag)
        {
            this._tag = tag;
        }

        public int Tag => this._tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthStatusError AuthUserNotFound => _unique_AuthUserNotFound;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AuthStatusError NewAuthUserNotAuthorized(Elvera.Auth.Interfaces.AuthUserNotAuthorized item) => new AuthUserNotAuthorized(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static AuthStatusError AuthStandWithUkraine => _unique_AuthStandWithUkraine;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static AuthStatusError AuthClientPolicyViolation => _unique_AuthClientPolicyViolation;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static AuthStatusError AuthProxyAuthenticationRequired => _unique_AuthProxyAuthenticationRequired;

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static AuthStatusError AuthTooManyAttempts => _unique_AuthTooManyAttempts;

        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static AuthStatusError NewAuthOtherError(int item1, string item2) => new AuthOtherError(item1, item2);

        public bool IsAuthUserNotFound => this._tag == Tags.AuthUserNotFound;

        public bool IsAuthUserNotAuthorized => this._tag == Tags.AuthUserNotAuthorized;

        public bool IsAuthStandWithUkraine => this._tag == Tags.AuthStandWithUkraine;

        public bool IsAuthClientPolicyViolation => this._tag == Tags.AuthClientPolicyViolation;

        public bool IsAuthProxyAuthenticationRequired => this._tag == Tags.AuthProxyAuthenticationRequired;

        public bool IsAuthTooManyAttempts => this._tag == Tags.AuthTooManyAttempts;

        public bool IsAuthOtherError => this._tag == Tags.AuthOtherError;

        [Serializable]
        [SpecialName]
        public class AuthUserNotAuthorized : AuthStatusError
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Elvera.Auth.Interfaces.AuthUserNotAuthorized item;

            [DebuggerNonUserCode]
            internal AuthUserNotAuthorized(Elvera.Auth.Interfaces.AuthUserNotAuthorized item) : base(Tags.AuthUserNotAuthorized)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public Elvera.Auth.Interfaces.AuthUserNotAuthorized Item => this.item;
        }

        [Serializable]
        [SpecialName]
        public class AuthOtherError : AuthStatusError
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int item1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string item2;

            [DebuggerNonUserCode]
            internal AuthOtherError(int item1, string item2) : base(Tags.AuthOtherError)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
            public int Item1 => this.item1;

            [CompilationMapping(SourceConstructFlags.Field, 6, 1)]
            public string Item2 => this.item2;
        }

        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<AuthStatusError, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<AuthStatusError, string>, Unit, string, string, AuthStatusError>("%+A")).Invoke(this);
        }

        /// <summary>By tag first; within a case with fields, field by field.</summary>
        public int CompareTo(object obj, IComparer comp)
        {
            AuthStatusError other = (AuthStatusError) obj;
            if (other == null)
                return 1;
            if (this._tag != other._tag)
                return this._tag - other._tag;
            if (this is AuthUserNotAuthorized notAuthorized)
                return notAuthorized.item.Tag - ((AuthUserNotAuthorized) other).item.Tag;
            if (this is AuthOtherError otherError)
            {
                AuthOtherError that = (AuthOtherError) other;
                int num = otherError.item1.CompareTo(that.item1);
                return num != 0 ? num : string.CompareOrdinal(otherError.item2, that.item2);
            }
            return 0;
        }

        public int CompareTo(AuthStatusError obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int GetHashCode(IEqualityComparer comp)
        {
            int num = 0;
            if (this is AuthUserNotAuthorized notAuthorized)
                num = notAuthorized.item.Tag;
            else if (this is AuthOtherError otherError)
                num = -1640531527 + ((otherError.item2 == null ? 0 : otherError.item2.GetHashCode()) + ((otherError.item1 << 6) + (otherError.item1 >> 2)));
            return -1640531527 + (num + ((this._tag << 6) + (this._tag >> 2)));
        }

        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp)
        {
            AuthStatusError other = obj as AuthStatusError;
            return other != null && this.CompareTo(other, LanguagePrimitives.GenericComparer) == 0;
        }

        public bool Equals(AuthStatusError obj) => this.Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => this.Equals(obj as AuthStatusError);
    }
}
