/*
 * Defines two authentication-state types with readonly fields: a two-case union that holds either
 * a logged-in payload of generic type a or an Elvera.Auth.Interfaces.AuthStatusError, and a record
 * that pairs AuthDetails with AuthUserData. Both types compare, hash and test equality by
 * structure. The union checks its case tag first, with logged in ordered before error, and only
 * then looks at the payloads. The record checks its details field before its user-data field. Each
 * type has a form that takes a comparer and a default form that forwards to F# generic comparers.
 * The union also uses ShouldLogout to decide which errors end a session, and has accessors that
 * throw when asked for the wrong case.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using System.Collections;
using Elvera.Auth.Data;
using Elvera.Auth;

namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// Abstract base of the union; its only cases are the nested AuthLoggedIn and AuthStatusError
    /// classes, and every member below tells them apart with type tests rather than a stored tag
    /// field.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public abstract class AuthStatusInternal<a> : IEquatable<AuthStatusInternal<a>>, IStructuralEquatable, IComparable<AuthStatusInternal<a>>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Factory for the logged-in case; callers outside the assembly must use this, because the
        /// case constructor is internal.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthStatusInternal<a> NewAuthLoggedIn(a item)
        {
            return new AuthStatusInternal<a>.AuthLoggedIn(item);
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsAuthLoggedIn
        {
            [DebuggerNonUserCode] get
            {
                return this is AuthStatusInternal<a>.AuthLoggedIn;
            }
        }

        /// <summary>
        /// Factory for the error case. The parameter is fully qualified because the nested case
        /// class shares the simple name AuthStatusError with the payload type.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AuthStatusInternal<a> NewAuthStatusError(Elvera.Auth.Interfaces.AuthStatusError item)
        {
            return new AuthStatusInternal<a>.AuthStatusError(item);
        }

        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsAuthStatusError
        {
            [DebuggerNonUserCode] get
            {
                return this is AuthStatusInternal<a>.AuthStatusError;
            }
        }

        /// <summary>
        /// Numeric case index: 0 for AuthLoggedIn and 1 for AuthStatusError. Any instance that is
        /// not the error case reports 0.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                return !(this is AuthStatusInternal<a>.AuthStatusError) ? 0 : 1;
            }
        }

        /// <summary>
        /// Logged-in case; wraps one value of the generic type a, set once at construction.
        /// </summary>
        [Serializable]
        [SpecialName]
        [DebuggerTypeProxy(typeof(AuthStatusInternal<>.AuthLoggedInDebugProxy))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class AuthLoggedIn : AuthStatusInternal<a>
        {
            /// <summary>
            /// Read directly by the comparison, hashing and equality members and by the debug
            /// proxy, bypassing the Item property.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly a item;

            [DebuggerNonUserCode]
            internal AuthLoggedIn(a item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            [DebuggerNonUserCode]
            public a Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.item;
                }
            }
        }

        /// <summary>
        /// Error case. Inside this class the bare name AuthStatusError would mean the nested class
        /// itself, so the payload type is always written out in full.
        /// </summary>
        [Serializable]
        [SpecialName]
        [DebuggerTypeProxy(typeof(AuthStatusInternal<>.AuthStatusErrorDebugProxy))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class AuthStatusError : AuthStatusInternal<a>
        {
            /// <summary>
            /// The error payload. Its own Tag, CompareTo, Equals and GetHashCode are what the
            /// union's members delegate to.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Elvera.Auth.Interfaces.AuthStatusError item;

            [DebuggerNonUserCode]
            internal AuthStatusError(Elvera.Auth.Interfaces.AuthStatusError item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            [DebuggerNonUserCode]
            public Elvera.Auth.Interfaces.AuthStatusError Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.item;
                }
            }
        }

        /// <summary>
        /// Debugger view for the logged-in case, so the debugger shows a single Item entry instead
        /// of the hidden field.
        /// </summary>
        [SpecialName]
        internal class AuthLoggedInDebugProxy
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal AuthStatusInternal<a>.AuthLoggedIn _obj;

            [DebuggerNonUserCode]
            public AuthLoggedInDebugProxy(AuthStatusInternal<a>.AuthLoggedIn obj)
            {
                this._obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            [DebuggerNonUserCode]
            public a Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this._obj.item;
                }
            }
        }

        /// <summary>
        /// Debugger view for the error case, exposing only the wrapped error payload as Item.
        /// </summary>
        [SpecialName]
        internal class AuthStatusErrorDebugProxy
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal AuthStatusInternal<a>.AuthStatusError _obj;

            [DebuggerNonUserCode]
            public AuthStatusErrorDebugProxy(AuthStatusInternal<a>.AuthStatusError obj)
            {
                this._obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            [DebuggerNonUserCode]
            public Elvera.Auth.Interfaces.AuthStatusError Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this._obj.item;
                }
            }
        }

        /// <summary>
        /// Internal so that code outside the assembly cannot derive further cases; the nested
        /// classes are the only subclasses in this file.
        /// </summary>
        [DebuggerNonUserCode]
        internal AuthStatusInternal()
        {
        }

        /// <summary>
        /// Text shown in the debugger's value column; it uses F# structured "%A" printf formatting
        /// like ToString, but with a different format pattern.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            return (object) ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AuthStatusInternal<a>, string>>(new PrintfFormat<FSharpFunc<AuthStatusInternal<a>, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        /// <summary>
        /// Renders the case name and payload through F# structured "%A" printing rather than the
        /// default type-name output.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AuthStatusInternal<a>, string>>(new PrintfFormat<FSharpFunc<AuthStatusInternal<a>, string>, Unit, string, string, AuthStatusInternal<a>>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders first by case and then by payload. For example, LoggedIn(x) against Error(e)
        /// gives 0 - 1 = -1, so logged-in values always sort first. Same-case values compare their
        /// payloads using the F# generic comparer.
        /// </summary>
        public int CompareTo(AuthStatusInternal<a> obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    // 1 for the error case and 0 otherwise, matching the Tag property, so
                    // subtracting the two tags gives the cross-case order.
                    int thisTag = this is AuthStatusInternal<a>.AuthStatusError ? 1 : 0;
                    int objTag = (object) obj is AuthStatusInternal<a>.AuthStatusError ? 1 : 0;
                    if (thisTag == objTag)
                    {
                        if (this is AuthStatusInternal<a>.AuthLoggedIn)
                        {
                            AuthStatusInternal<a>.AuthLoggedIn authLoggedIn = (AuthStatusInternal<a>.AuthLoggedIn) this;
                            AuthStatusInternal<a>.AuthLoggedIn otherLoggedIn = (AuthStatusInternal<a>.AuthLoggedIn) obj;
                            IComparer comparer = LanguagePrimitives.GenericComparer;
                            a x = authLoggedIn.item;
                            a y = otherLoggedIn.item;
                            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<a>(comparer, x, y);
                        }
                        AuthStatusInternal<a>.AuthStatusError authStatusError = (AuthStatusInternal<a>.AuthStatusError) this;
                        AuthStatusInternal<a>.AuthStatusError authStatusError1 = (AuthStatusInternal<a>.AuthStatusError) obj;
                        IComparer errorComparer = LanguagePrimitives.GenericComparer;
                        Elvera.Auth.Interfaces.AuthStatusError authStatusError2 = authStatusError.item;
                        Elvera.Auth.Interfaces.AuthStatusError authStatusError3 = authStatusError1.item;
                        return authStatusError2.CompareTo((object) authStatusError3, errorComparer);
                    }
                    // Different cases: the result is exactly -1 or 1.
                    return thisTag - objTag;
                }
                // A non-null value sorts after null.
                return 1;
            }
            if (obj != null)
                return -1;
            return 0;
        }

        /// <summary>
        /// Explicit cast: a non-null object of another type throws InvalidCastException, while null
        /// passes through and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((AuthStatusInternal<a>) obj);
        }

        /// <summary>
        /// Same ordering as the typed CompareTo, but payloads are compared with the caller's
        /// comparer, which is passed down into the error payload's own CompareTo as well.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            AuthStatusInternal<a> authStatusInternal = (AuthStatusInternal<a>) obj;
            if (this != null)
            {
                if ((AuthStatusInternal<a>) obj != null)
                {
                    int thisTag = this is AuthStatusInternal<a>.AuthStatusError ? 1 : 0;
                    int objTag = (object) authStatusInternal is AuthStatusInternal<a>.AuthStatusError ? 1 : 0;
                    if (thisTag == objTag)
                    {
                        if (this is AuthStatusInternal<a>.AuthLoggedIn)
                        {
                            AuthStatusInternal<a>.AuthLoggedIn authLoggedIn = (AuthStatusInternal<a>.AuthLoggedIn) this;
                            AuthStatusInternal<a>.AuthLoggedIn otherLoggedIn = (AuthStatusInternal<a>.AuthLoggedIn) authStatusInternal;
                            a x = authLoggedIn.item;
                            a y = otherLoggedIn.item;
                            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<a>(comp, x, y);
                        }
                        AuthStatusInternal<a>.AuthStatusError authStatusError1 = (AuthStatusInternal<a>.AuthStatusError) this;
                        AuthStatusInternal<a>.AuthStatusError authStatusError2 = (AuthStatusInternal<a>.AuthStatusError) authStatusInternal;
                        Elvera.Auth.Interfaces.AuthStatusError authStatusError3 = authStatusError1.item;
                        Elvera.Auth.Interfaces.AuthStatusError authStatusError4 = authStatusError2.item;
                        return authStatusError3.CompareTo((object) authStatusError4, comp);
                    }
                    return thisTag - objTag;
                }
                return 1;
            }
            if ((AuthStatusInternal<a>) obj != null)
                return -1;
            return 0;
        }

        /// <summary>
        /// Hash is seeded with the case tag, so equal payload hashes in different cases still
        /// differ. Tag 0 gives constant + itemHash; tag 1 adds (1 &lt;&lt; 6) + (1 &gt;&gt; 2) = 64
        /// on top. The arithmetic wraps silently in the default unchecked context.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int result = 0;
                if (this is AuthStatusInternal<a>.AuthLoggedIn)
                {
                    AuthStatusInternal<a>.AuthLoggedIn authLoggedIn = (AuthStatusInternal<a>.AuthLoggedIn) this;
                    result = 0;
                    // Fixed mixing constant, also used by the record's hash below.
                    int seed = -1640531527;
                    a x = authLoggedIn.item;
                    int itemHash = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<a>(comp, x);
                    int shiftedLeft = result << 6;
                    int shiftedRight = result >> 2;
                    int mixed = itemHash + (shiftedLeft + shiftedRight);
                    result = seed + mixed;
                }
                else
                {
                    AuthStatusInternal<a>.AuthStatusError authStatusError = (AuthStatusInternal<a>.AuthStatusError) this;
                    // Tag value of the error case, mixed in before the payload hash.
                    result = 1;
                    int seed = -1640531527;
                    int hashCode = authStatusError.item.GetHashCode(comp);
                    int shiftedLeft = result << 6;
                    int shiftedRight = result >> 2;
                    int mixed = hashCode + (shiftedLeft + shiftedRight);
                    result = seed + mixed;
                }
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Sealed so that the case classes cannot change hashing away from the structural form that
        /// Equals relies on.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Structural equality with a caller-supplied comparer. It returns false for objects of any
        /// other type and for values in different cases.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                AuthStatusInternal<a> authStatusInternal = obj as AuthStatusInternal<a>;
                if (authStatusInternal != null)
                {
                    int thisTag = this is AuthStatusInternal<a>.AuthStatusError ? 1 : 0;
                    int objTag = (object)authStatusInternal is AuthStatusInternal<a>.AuthStatusError ? 1 : 0;
                    if (thisTag == objTag)
                    {
                        if (this is AuthStatusInternal<a>.AuthLoggedIn)
                        {
                            AuthStatusInternal<a>.AuthLoggedIn authLoggedIn1 = (AuthStatusInternal<a>.AuthLoggedIn)this;
                            AuthStatusInternal<a>.AuthLoggedIn authLoggedIn2 = (AuthStatusInternal<a>.AuthLoggedIn)authStatusInternal;
                            a x = authLoggedIn1.item;
                            a y = authLoggedIn2.item;
                            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<a>(comp, x, y);
                        }
                        AuthStatusInternal<a>.AuthStatusError authStatusError1 = (AuthStatusInternal<a>.AuthStatusError)this;
                        AuthStatusInternal<a>.AuthStatusError authStatusError2 = (AuthStatusInternal<a>.AuthStatusError)authStatusInternal;
                        Elvera.Auth.Interfaces.AuthStatusError authStatusError3 = authStatusError1.item;
                        Elvera.Auth.Interfaces.AuthStatusError authStatusError4 = authStatusError2.item;
                        return authStatusError3.Equals((object)authStatusError4, comp);
                    }
                    return false;
                }
                return false;
            }
            // Reached only when the receiver is null, so two nulls count as equal.
            return (object)obj == null;
        }

        /// <summary>
        /// Decides whether an auth status should end the session. A logged-in value never does.
        /// Among errors, only proxy-authentication-required, too-many-attempts and other-error keep
        /// the session. Every other error tag, including any tag added to the error type later,
        /// falls through to true.
        /// </summary>
        public bool ShouldLogout()
        {
            if (this is AuthStatusInternal<a>.AuthLoggedIn)
                return false;
            // The cast is valid here because the logged-in case already returned.
            switch ((((AuthStatusInternal<a>.AuthStatusError) this).item).Tag)
            {
                case Elvera.Auth.Interfaces.AuthStatusError.Tags.AuthProxyAuthenticationRequired:
                case Elvera.Auth.Interfaces.AuthStatusError.Tags.AuthTooManyAttempts:
                case Elvera.Auth.Interfaces.AuthStatusError.Tags.AuthOtherError:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns the logged-in payload, or throws a plain Exception for the error case. Check
        /// IsAuthLoggedIn first if the case is not known.
        /// </summary>
        public a AsAuthLoggedInUnsafe()
        {
            if (this is AuthStatusInternal<a>.AuthStatusError)
                throw new Exception("AuthStatusInternal is AuthStatusError");
            return ((AuthStatusInternal<a>.AuthLoggedIn) this).item;
        }

        /// <summary>
        /// Mirror of the accessor above: returns the error payload, or throws for the logged-in
        /// case.
        /// </summary>
        public Elvera.Auth.Interfaces.AuthStatusError AsAuthStatusErrorUnsafe()
        {
            if (this is AuthStatusInternal<a>.AuthLoggedIn)
                throw new Exception("AuthStatusInternal is AuthLoggedIn");
            return ((AuthStatusInternal<a>.AuthStatusError) this).item;
        }

        /// <summary>
        /// Typed equality used by Equals(object). Cases must match, and then the payloads must be
        /// equal.
        /// </summary>
        public bool Equals(AuthStatusInternal<a> obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int thisTag = this is AuthStatusInternal<a>.AuthStatusError ? 1 : 0;
                    int objTag = (object) obj is AuthStatusInternal<a>.AuthStatusError ? 1 : 0;
                    if (thisTag == objTag)
                    {
                        if (this is AuthStatusInternal<a>.AuthLoggedIn)
                        {
                            AuthStatusInternal<a>.AuthLoggedIn authLoggedIn1 = (AuthStatusInternal<a>.AuthLoggedIn) this;
                            AuthStatusInternal<a>.AuthLoggedIn authLoggedIn2 = (AuthStatusInternal<a>.AuthLoggedIn) obj;
                            a x = authLoggedIn1.item;
                            a y = authLoggedIn2.item;
                            // Compares the generic payloads with F# structural equality, not
                            // reference equality.
                            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<a>(x, y);
                        }
                        AuthStatusInternal<a>.AuthStatusError authStatusError1 = (AuthStatusInternal<a>.AuthStatusError) this;
                        AuthStatusInternal<a>.AuthStatusError authStatusError2 = (AuthStatusInternal<a>.AuthStatusError) obj;
                        // Delegates to the error type's own typed Equals.
                        return authStatusError1.item.Equals(authStatusError2.item);
                    }
                    return false;
                }
                return false;
            }
            return (object) obj == null;
        }

        /// <summary>
        /// Any non-union object, including null, is unequal; otherwise the typed Equals decides.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            AuthStatusInternal<a> authStatusInternal = obj as AuthStatusInternal<a>;
            if (authStatusInternal != null)
                return this.Equals(authStatusInternal);
            return false;
        }
    }

    /// <summary>
    /// Record that pairs the session's AuthDetails with its AuthUserData. Its comparison, hashing
    /// and equality treat the two fields together as its identity.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class AuthDetailsEx : IEquatable<AuthDetailsEx>, IStructuralEquatable, IComparable<AuthDetailsEx>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AuthDetails authDetails;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AuthUserData authUserData;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public AuthDetails AuthDetails
        {
            get
            {
                return this.authDetails;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public AuthUserData AuthUserData
        {
            get
            {
                return this.authUserData;
            }
        }

        /// <summary>
        /// Stores both parts as given, with no null checks, so later comparisons and hashing call
        /// methods on them directly.
        /// </summary>
        public AuthDetailsEx(AuthDetails authDetails, AuthUserData authUserData)
        {
            this.authDetails = authDetails;
            this.authUserData = authUserData;
        }

        public override string ToString()
        {
            return ((string) ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AuthDetailsEx, string>>(new PrintfFormat<FSharpFunc<AuthDetailsEx, string>, Unit, string, string, AuthDetailsEx>("%+A")).Invoke(this));
        }

        /// <summary>
        /// Orders lexicographically: a non-zero result from AuthDetails decides, and AuthUserData
        /// breaks ties. Both use the F# generic comparer. Null handling matches the union's:
        /// non-null sorts after null.
        /// </summary>
        public int CompareTo(AuthDetailsEx obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    IComparer comparer = LanguagePrimitives.GenericComparer;
                    // The two early returns together pass any non-zero result straight through.
                    int res = this.authDetails.CompareTo(obj.authDetails, comparer);
                    if (res < 0)
                        return res;
                    if (res > 0)
                        return res;
                    // Reached only when the details compare equal.
                    return this.authUserData.CompareTo((object) obj.authUserData, LanguagePrimitives.GenericComparer);
                }
                return 1;
            }
            if (obj != null)
                return -1;
            return 0;
        }

        /// <summary>
        /// Explicit cast: objects of other types throw, while null yields 1 through the typed
        /// overload.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((AuthDetailsEx) obj);
        }

        /// <summary>
        /// Same lexicographic order as the typed overload, but both fields use the supplied
        /// comparer.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            AuthDetailsEx authDetailsEx = (AuthDetailsEx) obj;
            if (this != null)
            {
                if ((AuthDetailsEx) obj != null)
                {
                    int res = this.authDetails.CompareTo((object) authDetailsEx.authDetails, comp);
                    if (res < 0)
                        return res;
                    if (res > 0)
                        return res;
                    return this.authUserData.CompareTo((object) authDetailsEx.authUserData, comp);
                }
                return 1;
            }
            if ((AuthDetailsEx) obj != null)
                return -1;
            return 0;
        }

        /// <summary>
        /// Folds the user data in first and then the details, each step shifting the running value.
        /// Starting from seed 0: combined = constant + userDataHash, then result = constant +
        /// detailsHash + (combined &lt;&lt; 6) + (combined &gt;&gt; 2). Swapping the two fields
        /// therefore changes the hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int seed = 0;
                int userDataHash = this.authUserData.GetHashCode(comp);
                // With seed 0 both shifts are 0, so this is the constant plus the user-data hash.
                int combined = -1640531527 + (userDataHash + ((seed << 6) + (seed >> 2)));
                int detailsHash = this.authDetails.GetHashCode(comp);
                int mixed = detailsHash + ((combined << 6) + (combined >> 2));
                return -1640531527 + mixed;
            }
            return 0;
        }

        /// <summary>
        /// Sealed default hash; it forwards to the structural form using the F# generic equality
        /// comparer.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Comparer-based equality: AuthUserData is checked only when AuthDetails are equal, and
        /// objects of other types are unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                AuthDetailsEx authDetailsEx = obj as AuthDetailsEx;
                if (authDetailsEx != null)
                {
                    if (this.authDetails.Equals((object) authDetailsEx.authDetails, comp))
                        return this.authUserData.Equals((object) authDetailsEx.authUserData, comp);
                    return false;
                }
                return false;
            }
            return (object) obj == null;
        }

        /// <summary>
        /// Typed equality: both fields must be equal through their own Equals. A null receiver
        /// equals only null.
        /// </summary>
        public bool Equals(AuthDetailsEx obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (this.authDetails.Equals(obj.authDetails))
                        return this.authUserData.Equals(obj.authUserData);
                    return false;
                }
                return false;
            }
            return (object) obj == null;
        }

        /// <summary>
        /// Non-record objects and null are unequal; otherwise the typed Equals decides.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            AuthDetailsEx authDetailsEx = obj as AuthDetailsEx;
            if (authDetailsEx != null)
                return this.Equals(authDetailsEx);
            return false;
        }
    }
}
