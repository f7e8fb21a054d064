/*
 * Defines a two-case result type for authentication calls and an immutable record of endpoint
 * settings, both shaped as F# union and record types with structural equality, hashing and
 * printing. Results are built only through NewSuccess or NewFailure, and callers branch on
 * IsSuccess, IsFailure or Tag before reading the case's Item. The settings record holds eleven
 * strings, and CreateFromBaseUrl fills eight of them by appending fixed paths to one base address.
 * Record comparison, hashing and equality check the leading fields here and hand the remaining
 * fields to helpers in AnonymousLoginContinuations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using AuthFlows;
using Microsoft.FSharp.Core;
namespace Elvera.Auth.Interfaces
{
    /// <summary>
    /// Base of the union: Success carries a value of type a and Failure carries an Exception. Tag
    /// numbers them 0 and 1, in the same order as their CompilationMapping case indices.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType), StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto),
    DebuggerDisplay("{__DebugDisplay(),nq}"), Serializable]
    public abstract class AuthResult<a> : IEquatable<AuthResult<a>>, IStructuralEquatable
    {
        /// <summary>
        /// Internal, so code in other assemblies cannot derive new cases; the static factories are
        /// the public way to build values.
        /// </summary>
        [DebuggerNonUserCode]
        internal AuthResult()
        {
        }

        /// <summary>
        /// Wraps item as case 0 with no null check, so a Success may hold a null reference when a
        /// is a reference type.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AuthResult<a> NewSuccess(a item)
        {
            return new AuthResult<a>.Success(item);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
        public bool IsSuccess
        {
            [DebuggerNonUserCode]
            get
            {
                // A runtime type test, so the answer cannot change for an instance; the case
                // fields are readonly.
                return this is AuthResult<a>.Success;
            }
        }

        /// <summary>
        /// Wraps the exception as case 1; callers read it back through Failure.Item after an
        /// IsFailure check or a type test.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AuthResult<a> NewFailure(Exception item)
        {
            return new AuthResult<a>.Failure(item);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
        public bool IsFailure
        {
            [DebuggerNonUserCode]
            get
            {
                return this is AuthResult<a>.Failure;
            }
        }

        /// <summary>
        /// Derived purely from the runtime type: anything that is not a Failure reports 0. Tag
        /// therefore agrees with IsSuccess while Success and Failure are the only subclasses, which
        /// the internal constructor keeps true outside this assembly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
        public int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                int tag;
                if (this is AuthResult<a>.Failure)
                {
                    tag = 1;
                }
                else
                {
                    tag = 0;
                }
                return tag;
            }
        }

        /// <summary>
        /// Feeds the DebuggerDisplay attributes on the class and both cases (nq drops the
        /// surrounding quotes), using the F# %A structured printer with its own format specifier.
        /// </summary>
        [SpecialName, DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AuthResult<a>, string>>(new PrintfFormat<FSharpFunc<AuthResult<a>, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        /// <summary>
        /// Uses the F# %+A structured printer, so the text names the case and shows its payload.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AuthResult<a>, string>>(new PrintfFormat<FSharpFunc<AuthResult<a>, string>, Unit, string, string, AuthResult<a>>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Mixes the case number into the payload hash so that a Success and a Failure whose
        /// payloads hash alike still differ. In the Success branch num starts at 0, so
        /// (0&lt;&lt;6)+(0&gt;&gt;2) adds nothing and the result is the constant plus the item
        /// hash. In the Failure branch num starts at 1, so (1&lt;&lt;6)+(1&gt;&gt;2) is 64+0 and
        /// the result is the constant plus the exception hash plus 64.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this is AuthResult<a>)
            {
                int num;
                if (this is AuthResult<a>.Success)
                {
                    AuthResult<a>.Success success = (AuthResult<a>.Success)this;
                    num = 0;
                    int num2 = -1640531527;
                    a item = success.item;
                    // The payload is hashed through F# generic hashing with the supplied comparer,
                    // so a structural comparer passed by a collection decides how item is hashed.
                    num = num2 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<a>(comp, item) + ((num << 6) + (num >> 2)));
                }
                else
                {
                    AuthResult<a>.Failure failure = (AuthResult<a>.Failure)this;
                    num = 1;
                    num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Exception>(comp, failure.item) + ((num << 6) + (num >> 2)));
                }
                return num;
            }
            return 0;
        }

        /// <summary>
        /// Default hash: the comparer overload with F#'s generic equality comparer, so payloads are
        /// hashed through the same generic path.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Structural equality for IStructuralEquatable callers. obj must be an
        /// AuthResult&lt;a&gt;, otherwise the result is false, null included. Both sides must then
        /// have the same case number, and only then are the payloads compared with comp. Example:
        /// Success 1 against any Failure gives case numbers 0 and 1 and returns false without
        /// looking at either payload.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            bool result;
            if (this is AuthResult<a>)
            {
                AuthResult<a> authResult = obj as AuthResult<a>;
                if (authResult is AuthResult<a>)
                {
                    int num;
                    if (this is AuthResult<a>.Failure)
                    {
                        num = 1;
                    }
                    else
                    {
                        num = 0;
                    }
                    int num2;
                    if (authResult is AuthResult<a>.Failure)
                    {
                        num2 = 1;
                    }
                    else
                    {
                        num2 = 0;
                    }
                    if (num == num2)
                    {
                        if (this is AuthResult<a>.Success)
                        {
                            AuthResult<a>.Success success = (AuthResult<a>.Success)this;
                            // The cast holds because equal case numbers mean authResult is a
                            // Success too.
                            AuthResult<a>.Success success2 = (AuthResult<a>.Success)((object)authResult);
                            a item = success.item;
                            a item2 = success2.item;
                            result = LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<a>(comp, item, item2);
                        }
                        else
                        {
                            AuthResult<a>.Failure failure = (AuthResult<a>.Failure)this;
                            AuthResult<a>.Failure failure2 = (AuthResult<a>.Failure)((object)authResult);
                            // Failure payloads are compared as Exception values through the same
                            // supplied comparer.
                            result = LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Exception>(comp, failure.item, failure2.item);
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = (obj == null);
            }
            return result;
        }

        /// <summary>
        /// Typed equality used by IEquatable and by Equals(object). It follows the same
        /// case-then-payload order as the comparer overload, but payloads go through F# ER generic
        /// equality instead of a supplied comparer.
        /// </summary>
        public bool Equals(AuthResult<a> obj)
        {
            bool result;
            if (this is AuthResult<a>)
            {
                // A null obj fails this type test, so the result is false.
                if (obj is AuthResult<a>)
                {
                    int num;
                    if (this is AuthResult<a>.Failure)
                    {
                        num = 1;
                    }
                    else
                    {
                        num = 0;
                    }
                    int num2;
                    if (obj is AuthResult<a>.Failure)
                    {
                        num2 = 1;
                    }
                    else
                    {
                        num2 = 0;
                    }
                    if (num == num2)
                    {
                        if (this is AuthResult<a>.Success)
                        {
                            AuthResult<a>.Success success = (AuthResult<a>.Success)this;
                            AuthResult<a>.Success success2 = (AuthResult<a>.Success)((object)obj);
                            a item = success.item;
                            a item2 = success2.item;
                            result = LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<a>(item, item2);
                        }
                        else
                        {
                            AuthResult<a>.Failure failure = (AuthResult<a>.Failure)this;
                            AuthResult<a>.Failure failure2 = (AuthResult<a>.Failure)((object)obj);
                            result = LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Exception>(failure.item, failure2.item);
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = (obj == null);
            }
            return result;
        }

        /// <summary>
        /// Anything that is not an AuthResult&lt;a&gt; is unequal, including null and an AuthResult
        /// with another type argument; otherwise the typed overload decides.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            AuthResult<a> authResult = obj as AuthResult<a>;
            bool result;
            if (authResult is AuthResult<a>)
            {
                result = this.Equals(authResult);
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Case 0. Its payload is a readonly field set once by the internal constructor; the type
        /// is public so callers can type-test it and read Item.
        /// </summary>
        [DebuggerDisplay("{__DebugDisplay(),nq}"), SpecialName, DebuggerTypeProxy(typeof(AuthResult<>.SuccessDebugProxy)), Serializable]
        public class Success : AuthResult<a>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly a item;

            [DebuggerNonUserCode]
            internal Success(a item) : base()
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0), DebuggerNonUserCode]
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
        /// Case 1, built the same way as Success but holding the Exception that describes why
        /// authentication did not succeed.
        /// </summary>
        [SpecialName, DebuggerTypeProxy(typeof(AuthResult<>.FailureDebugProxy)), DebuggerDisplay("{__DebugDisplay(),nq}"), Serializable]
        public class Failure : AuthResult<a>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Exception item;

            [DebuggerNonUserCode]
            internal Failure(Exception item) : base()
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0), DebuggerNonUserCode]
            public Exception Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.item;
                }
            }
        }

        /// <summary>
        /// Named by DebuggerTypeProxy on Success, so a debugger shows this proxy's Item in place of
        /// the hidden field.
        /// </summary>
        [SpecialName]
        internal class SuccessDebugProxy
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal AuthResult<a>.Success _obj;

            [DebuggerNonUserCode]
            public SuccessDebugProxy(AuthResult<a>.Success obj)
            {
                this._obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0), DebuggerNonUserCode]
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
        /// Debugger view for Failure, exposing the wrapped exception as Item in the same way.
        /// </summary>
        [SpecialName]
        internal class FailureDebugProxy
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal AuthResult<a>.Failure _obj;

            [DebuggerNonUserCode]
            public FailureDebugProxy(AuthResult<a>.Failure obj)
            {
                this._obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0), DebuggerNonUserCode]
            public Exception Item
            {
                [DebuggerNonUserCode]
                get
                {
                    return this._obj.item;
                }
            }
        }
    }
}
namespace Elvera.Auth.AuthApi
{
    /// <summary>
    /// Settings record of eleven strings. Inside this type only the constructor writes them; the
    /// fields are internal, so other code in this assembly, such as AnonymousLoginContinuations,
    /// can read them directly.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType), Serializable]
    public sealed class AuthApiConfig : IEquatable<AuthApiConfig>, IStructuralEquatable, IComparable<AuthApiConfig>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The field order and the CompilationMapping indices 0 to 10 on the properties follow the
        /// constructor's parameter order. CreateFromBaseUrl relies on that order when it passes
        /// eleven positional strings.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string anonymousUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string newLogInUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string codeExchangeLogInUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string logOutUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string getUserUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string syncUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string groupUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string limitedLoginKeyUrl;

        /// <summary>
        /// Stored exactly as given; CreateFromBaseUrl takes it from its origin argument and does
        /// not derive it from baseUrl.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string originHeader;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string app;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string clientId;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string AnonymousUrl
        {
            get
            {
                return this.anonymousUrl;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string NewLogInUrl
        {
            get
            {
                return this.newLogInUrl;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string CodeExchangeLogInUrl
        {
            get
            {
                return this.codeExchangeLogInUrl;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string LogOutUrl
        {
            get
            {
                return this.logOutUrl;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public string GetUserUrl
        {
            get
            {
                return this.getUserUrl;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public string SyncUrl
        {
            get
            {
                return this.syncUrl;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public string GroupUrl
        {
            get
            {
                return this.groupUrl;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public string LimitedLoginKeyUrl
        {
            get
            {
                return this.limitedLoginKeyUrl;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public string OriginHeader
        {
            get
            {
                return this.originHeader;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public string App
        {
            get
            {
                return this.app;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public string ClientId
        {
            get
            {
                return this.clientId;
            }
        }

        /// <summary>
        /// Assigns each argument to its field without validation, so null or empty strings are kept
        /// as they are and later compared with ordinal string rules.
        /// </summary>
        public AuthApiConfig(string anonymousUrl, string newLogInUrl, string codeExchangeLogInUrl, string logOutUrl, string getUserUrl, string syncUrl, string groupUrl, string limitedLoginKeyUrl, string originHeader, string app, string clientId)
        {
            this.anonymousUrl = anonymousUrl;
            this.newLogInUrl = newLogInUrl;
            this.codeExchangeLogInUrl = codeExchangeLogInUrl;
            this.logOutUrl = logOutUrl;
            this.getUserUrl = getUserUrl;
            this.syncUrl = syncUrl;
            this.groupUrl = groupUrl;
            this.limitedLoginKeyUrl = limitedLoginKeyUrl;
            this.originHeader = originHeader;
            this.app = app;
            this.clientId = clientId;
        }

        /// <summary>
        /// Prints the record through the F# %+A structured printer, which lists each field name
        /// with its value.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AuthApiConfig, string>>(new PrintfFormat<FSharpFunc<AuthApiConfig, string>, Unit, string, string, AuthApiConfig>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders records field by field with ordinal string comparison. A difference in
        /// anonymousUrl is returned at once. On a tie, a smaller newLogInUrl is returned, and
        /// otherwise both records and that result go to CompareRemaining. Example: anonymousUrl
        /// "A/x" against "A/y" gives a negative number at the first step. A null obj yields 1.
        /// </summary>
        public int CompareTo(AuthApiConfig obj)
        {
            int result;
            if (this != null)
            {
                if (obj != null)
                {
                    IComparer genericComparer = LanguagePrimitives.GenericComparer;
                    // string.CompareOrdinal treats a null string as less than any non-null one and
                    // two nulls as equal.
                    int num = string.CompareOrdinal(this.anonymousUrl, obj.anonymousUrl);
                    // num >= 0 followed by num <= 0 selects the tie case; a positive num falls to
                    // the inner else and is returned unchanged.
                    if (num >= 0)
                    {
                        if (num <= 0)
                        {
                            IComparer genericComparer2 = LanguagePrimitives.GenericComparer;
                            int num2 = string.CompareOrdinal(this.newLogInUrl, obj.newLogInUrl);
                            if (num2 >= 0)
                            {
                                // num2 is zero or positive here and is passed on with both
                                // records.
                                result = AnonymousLoginContinuations.CompareRemaining(this, obj, num2, null);
                            }
                            else
                            {
                                result = num2;
                            }
                        }
                        else
                        {
                            result = num;
                        }
                    }
                    else
                    {
                        result = num;
                    }
                }
                else
                {
                    result = 1;
                }
            }
            else
            {
                if (obj != null)
                {
                    result = -1;
                }
                else
                {
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// A plain cast: an argument that is not an AuthApiConfig throws InvalidCastException,
        /// while null becomes a null record and compares as 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((AuthApiConfig)obj);
        }

        /// <summary>
        /// Follows the same ordering steps as CompareTo(AuthApiConfig), but the tail of the
        /// comparison goes to CompareRemainingWith; the cast throws for foreign types in the same
        /// way.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            AuthApiConfig authApiConfig = (AuthApiConfig)obj;
            int result;
            if (this != null)
            {
                if ((AuthApiConfig)obj != null)
                {
                    int num = string.CompareOrdinal(this.anonymousUrl, authApiConfig.anonymousUrl);
                    if (num >= 0)
                    {
                        if (num <= 0)
                        {
                            int num2 = string.CompareOrdinal(this.newLogInUrl, authApiConfig.newLogInUrl);
                            if (num2 >= 0)
                            {
                                result = AnonymousLoginContinuations.CompareRemainingWith(this, authApiConfig, num2, null);
                            }
                            else
                            {
                                result = num2;
                            }
                        }
                        else
                        {
                            result = num;
                        }
                    }
                    else
                    {
                        result = num;
                    }
                }
                else
                {
                    result = 1;
                }
            }
            else
            {
                if ((AuthApiConfig)obj != null)
                {
                    result = -1;
                }
                else
                {
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// The whole record hash comes from AnonymousLoginContinuations.HashFields. Equal records
        /// must hash alike for dictionary use, so a change to the fields has to be mirrored there
        /// and in the equality helpers.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int result;
            if (this != null)
            {
                result = AnonymousLoginContinuations.HashFields(this, null);
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Default hash: routes through the comparer overload with F#'s generic equality comparer.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Checks anonymousUrl and newLogInUrl here with string.Equals, which is ordinal and
        /// case-sensitive, and the remaining fields with EqualsRemainingWith. A null obj or an obj
        /// that is not a record gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            bool result;
            if (this != null)
            {
                AuthApiConfig authApiConfig = obj as AuthApiConfig;
                if (authApiConfig is AuthApiConfig)
                {
                    if (string.Equals(this.anonymousUrl, authApiConfig.anonymousUrl))
                    {
                        if (string.Equals(this.newLogInUrl, authApiConfig.newLogInUrl))
                        {
                            result = AnonymousLoginContinuations.EqualsRemainingWith(this, authApiConfig, null);
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = (obj == null);
            }
            return result;
        }

        /// <summary>
        /// Appends eight fixed paths to baseUrl by plain concatenation and passes origin, app and
        /// clientId through unchanged. Example: baseUrl "B" gives logOutUrl "B/logout" and
        /// getUserUrl "B/user". A baseUrl ending in a slash gives "B//logout", so pass it without
        /// the trailing slash. A null baseUrl concatenates as empty and gives "/logout".
        /// </summary>
        public static AuthApiConfig CreateFromBaseUrl(string baseUrl, string origin, string app, string clientId)
        {
            return new AuthApiConfig(baseUrl + "/user/oranonymous", baseUrl + "/api/login", baseUrl + "/api/unified-login/code/exchange", baseUrl + "/logout", baseUrl + "/user", baseUrl + "/user/sync", baseUrl + "/user/group", baseUrl + "/user/limited/login/key", origin, app, clientId);
        }

        /// <summary>
        /// Typed equality: anonymousUrl is checked here and every later field by EqualsRemaining; a
        /// null obj gives false.
        /// </summary>
        public bool Equals(AuthApiConfig obj)
        {
            bool result;
            if (this != null)
            {
                if (obj != null)
                {
                    if (string.Equals(this.anonymousUrl, obj.anonymousUrl))
                    {
                        result = AnonymousLoginContinuations.EqualsRemaining(this, obj, null);
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = (obj == null);
            }
            return result;
        }

        /// <summary>
        /// An obj that is not an AuthApiConfig, null included, is unequal; otherwise the typed
        /// overload decides.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            AuthApiConfig authApiConfig = obj as AuthApiConfig;
            bool result;
            if (authApiConfig is AuthApiConfig)
            {
                result = this.Equals(authApiConfig);
            }
            else
            {
                result = false;
            }
            return result;
        }
    }
}
