/*
 * Defines two identity types for a tracking client. UserId wraps a single string, and
 * GnarClientEnvironment groups a ContainerId, an InstanceId, an app name, an app version and a
 * test flag. Both implement .NET equality, hashing and ordering interfaces in the F# structural
 * style, so they can be dictionary keys, set members or sort keys, and both print themselves with
 * F# %+A formatting. Strings are ordered with string.CompareOrdinal and tested with string.Equals,
 * so case and culture matter. createForNewInstance builds an environment whose InstanceId comes
 * from InstanceId.mkNew instead of from the caller.
 */
namespace Elvera.Tracking.Gnar
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Microsoft.FSharp.Core;

    /// <summary>
    /// Single-case union around a string: Tag is 0 and item holds the value. Code outside the
    /// assembly builds instances through ofString, because the constructor and NewUserId are
    /// internal. Equality, hashing and ordering depend only on item, so "abc" and "ABC" are
    /// different ids.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType | SourceConstructFlags.NonPublicRepresentation)]
    public sealed class UserId : IEquatable<UserId>, IStructuralEquatable, IComparable<UserId>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The wrapped string. It may be null because nothing checks it on the way in. Equality,
        /// hashing, ordering and both public accessors read it directly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Case constructor used by ofString; it only forwards to the constructor.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        internal static UserId NewUserId(string item)
        {
            return new UserId(item);
        }

        /// <summary>
        /// Stores the string as given, with no check for null or empty.
        /// </summary>
        [DebuggerNonUserCode]
        internal UserId(string item)
        {
            this.item = item;
        }
        /// <summary>
        /// Internal accessor for the same value that AsString exposes publicly.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        [DebuggerNonUserCode]
        internal string Item
        {
            [DebuggerNonUserCode]
            get
            {
                return this.item;
            }
        }
        /// <summary>
        /// Always 0 because the union has only one case.
        /// </summary>
        [DebuggerNonUserCode]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int Tag
        {
            [DebuggerNonUserCode]
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Supplies the text for the class's DebuggerDisplay attribute; the nq specifier there
        /// stops the debugger from quoting the result.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<UserId, string>, Unit, string, string>("%+0.8A")).Invoke(this);
        }

        /// <summary>
        /// Uses F# structured printing, so the output is the union value as F# shows it, not the
        /// bare id; use AsString to get the raw string.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<UserId, string>, Unit, string, string, UserId>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders by string.CompareOrdinal on item, which compares UTF-16 code units: "B" (66)
        /// sorts before "a" (97). A null argument sorts below any instance, so the result is 1. A
        /// null item sorts before any non-null item because CompareOrdinal treats null as smallest.
        /// </summary>
        public int CompareTo(UserId obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    UserId userId = this;
                    UserId userId1 = obj;
                    IComparer genericComparer = LanguagePrimitives.GenericComparer;
                    return string.CompareOrdinal(userId.item, userId1.item);
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (obj == null)
                {
                    return 0;
                }
                return -1;
            }
        }

        /// <summary>
        /// Casts before delegating, so an argument of another type throws InvalidCastException,
        /// while null is allowed and gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((UserId)obj);
        }

        /// <summary>
        /// The comparer argument is not used. The result is the same ordinal comparison as
        /// CompareTo(UserId), so structural and typed callers get the same order.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            UserId userId = (UserId)obj;
            if (this != null)
            {
                if ((UserId)obj != null)
                {
                    UserId userId1 = this;
                    UserId userId2 = userId;
                    return string.CompareOrdinal(userId1.item, userId2.item);
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if ((UserId)obj == null)
                {
                    return 0;
                }
                return -1;
            }
        }

        /// <summary>
        /// Mixes the string's own hash into a running value that starts at 0; the comp argument is
        /// not used. Equal items always produce equal hashes, which matches Equals.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
            {
                return 0;
            }
            else
            {
                int hashCode = 0;
                UserId userId = this;
                hashCode = 0;
                int num = -1640531527;
                string str = userId.item;
                int num2;
                if (str != null)
                {
                    num2 = ((object)str).GetHashCode();
                }
                else
                {
                    num2 = 0;
                }
                // hashCode is still 0 here, so both shift terms are 0. The result is -1640531527
                // plus the string hash, and a null item gives exactly -1640531527.
                hashCode = num + (num2 + ((hashCode << 6) + (hashCode >> 2)));
                return hashCode;
            }
        }

        /// <summary>
        /// Routes through the comparer overload, so both hashing entry points return the same
        /// value.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Whatever comparer is passed, this runs string.Equals on item, which is ordinal and
        /// case-sensitive. An obj of another type is simply unequal, whereas CompareTo(object)
        /// would throw for it.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                UserId userId = obj as UserId;
                if (userId != null)
                {
                    UserId userId1 = this;
                    UserId userId2 = userId;
                    return string.Equals(userId1.item, userId2.item);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return !(obj != null);
            }
        }

        /// <summary>
        /// Returns the raw wrapped string, without the F# formatting that ToString adds.
        /// </summary>
        public string AsString
        {
            get { return this.item; }
        }

        /// <summary>The wrapped string, as a function (e.g. for OptionModule.Map).</summary>
        public static FSharpFunc<UserId, string> asStr
        {
            // Each access creates a new function object. FromConverter wraps the lambda so F# code
            // can call it through Invoke.
            get { return FSharpFunc<UserId, string>.FromConverter(userId => userId.item); }
        }

        /// <summary>
        /// Returns null, which is how FSharpOption represents None, when the wrapped string is null
        /// or empty. Otherwise it returns Some of the same instance. For example, ofString("")
        /// gives None and ofString("u1") gives Some. The argument itself must not be null, because
        /// its item field is read directly.
        /// </summary>
        public static FSharpOption<UserId> FilterNonEmpty(UserId userId)
        {
            if (string.IsNullOrEmpty(userId.item))
            {
                return null;
            }
            else
            {
                return FSharpOption<UserId>.Some(userId);
            }
        }

        /// <summary>
        /// Public way to make a UserId. It keeps id exactly as given, so null, empty and whitespace
        /// ids are accepted; only FilterNonEmpty screens out null and empty.
        /// </summary>
        public static UserId ofString(string id)
        {
            return NewUserId(id);
        }

        /// <summary>
        /// Two instances are equal exactly when their items are ordinally equal, including when
        /// both items are null. A null argument is unequal.
        /// </summary>
        public bool Equals(UserId obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    UserId userId = this;
                    UserId userId1 = obj;
                    return string.Equals(userId.item, userId1.item);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return !(obj != null);
            }
        }

        /// <summary>
        /// Uses an as-cast and then the typed Equals, so null or any other type gives false instead
        /// of throwing.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            UserId userId = obj as UserId;
            if (userId != null)
            {
                return this.Equals(userId);
            }
            else
            {
                return false;
            }
        }
    }
};

namespace Elvera.Tracking.Gnar
{
    using System;
    using System.Collections;
    using Microsoft.FSharp.Core;

    /// <summary>
    /// Record of five fields that describe a running client. Equality, hashing and ordering cover
    /// every field, so two environments that differ only in isTest are distinct keys. The
    /// constructor sets the fields, and read-only properties expose them.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [RequireQualifiedAccess]
    public sealed class GnarClientEnvironment : IEquatable<GnarClientEnvironment>, IStructuralEquatable, IComparable<GnarClientEnvironment>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// First ordering key. Its own Equals, CompareTo and GetHashCode overloads are called by
        /// this type's members.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal ContainerId containerId;
        /// <summary>
        /// Second ordering key, compared only when containerId ties.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal InstanceId instanceId;
        /// <summary>
        /// Third ordering key, compared ordinally. It may be null because the constructor does not
        /// check it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string appName;
        /// <summary>
        /// Fourth ordering key, compared as a plain string with CompareOrdinal. So "10.0" sorts
        /// before "9.0", because '1' comes before '9'.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string appVersion;
        /// <summary>
        /// Last ordering key; false sorts before true.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal bool isTest;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public ContainerId ContainerId
        {
            get { return this.containerId; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public InstanceId InstanceId
        {
            get { return this.instanceId; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string AppName
        {
            get { return this.appName; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string AppVersion
        {
            get { return this.appVersion; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool IsTest
        {
            get { return this.isTest; }
        }

        /// <summary>
        /// Stores each argument unchanged with no validation. Null names or versions pass through
        /// and are handled by the null-tolerant string comparisons and hashing.
        /// </summary>
        public GnarClientEnvironment(ContainerId containerId, InstanceId instanceId, string appName, string appVersion, bool isTest)
        {
            this.containerId = containerId;
            this.instanceId = instanceId;
            this.appName = appName;
            this.appVersion = appVersion;
            this.isTest = isTest;
        }

        /// <summary>
        /// Prints all five fields through F# %+A formatting.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<GnarClientEnvironment, string>, Unit, string, string, GnarClientEnvironment>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Compares field by field in declaration order and returns the first nonzero result, so
        /// later fields only break ties. For example, environments with equal containers and
        /// instances but app names "A" and "B" give a negative result without checking version or
        /// test flag. A null argument gives 1.
        /// </summary>
        public int CompareTo(GnarClientEnvironment obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num;
                    IComparer genericComparer = LanguagePrimitives.GenericComparer;
                    ContainerId containerId = this.containerId;
                    ContainerId containerId1 = obj.containerId;
                    // Uses the F# generic comparer for the nested id; the comparer-taking overload
                    // below passes the caller's comparer instead.
                    num = containerId.CompareTo(containerId1, genericComparer);
                    if (num < 0)
                    {
                        return num;
                    }
                    else
                    {
                        // Reached when num is zero or positive. Zero moves on to the next field,
                        // and a positive value is returned by the matching else branch.
                        if (num <= 0)
                        {
                            genericComparer = LanguagePrimitives.GenericComparer;
                            int num1;
                            InstanceId instanceId = this.instanceId;
                            InstanceId instanceId1 = obj.instanceId;
                            num1 = instanceId.CompareTo(instanceId1, genericComparer);
                            if (num1 < 0)
                            {
                                return num1;
                            }
                            else
                            {
                                if (num1 <= 0)
                                {
                                    genericComparer = LanguagePrimitives.GenericComparer;
                                    int num2 = string.CompareOrdinal(this.appName, obj.appName);
                                    if (num2 < 0)
                                    {
                                        return num2;
                                    }
                                    else
                                    {
                                        if (num2 <= 0)
                                        {
                                            genericComparer = LanguagePrimitives.GenericComparer;
                                            int num3 = string.CompareOrdinal(this.appVersion, obj.appVersion);
                                            if (num3 < 0)
                                            {
                                                return num3;
                                            }
                                            else
                                            {
                                                if (num3 <= 0)
                                                {
                                                    genericComparer = LanguagePrimitives.GenericComparer;
                                                    bool flag = this.isTest;
                                                    bool flag1 = obj.isTest;
                                                    // Maps the flags to 0 and 1: (false, true) gives -1,
                                                    // (true, false) gives 1, and equal flags give 0.
                                                    if ((flag ? 1 : 0) < (flag1 ? 1 : 0))
                                                    {
                                                        return -1;
                                                    }
                                                    else
                                                    {
                                                        return (flag ? 1 : 0) > (flag1 ? 1 : 0) ? 1 : 0;
                                                    }
                                                }
                                                else
                                                {
                                                    return num3;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            return num2;
                                        }
                                    }
                                }
                                else
                                {
                                    return num1;
                                }
                            }
                        }
                        else
                        {
                            return num;
                        }
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (obj == null)
                {
                    return 0;
                }
                return -1;
            }
        }

        /// <summary>
        /// Casts first, so an argument of another type throws InvalidCastException; null gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((GnarClientEnvironment)obj);
        }

        /// <summary>
        /// Same field order as the typed CompareTo, but comp is handed to the ContainerId and
        /// InstanceId comparisons. The strings and the flag do not use it.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            GnarClientEnvironment gnarClientEnvironment = (GnarClientEnvironment)obj;
            if (this != null)
            {
                if ((GnarClientEnvironment)obj != null)
                {
                    int num;
                    ContainerId containerId = this.containerId;
                    ContainerId containerId1 = gnarClientEnvironment.containerId;
                    num = containerId.CompareTo(containerId1, comp);
                    if (num < 0)
                    {
                        return num;
                    }
                    else
                    {
                        if (num <= 0)
                        {
                            int num1;
                            InstanceId instanceId = this.instanceId;
                            InstanceId instanceId1 = gnarClientEnvironment.instanceId;
                            num1 = instanceId.CompareTo(instanceId1, comp);
                            if (num1 < 0)
                            {
                                return num1;
                            }
                            else
                            {
                                if (num1 <= 0)
                                {
                                    int num2 = string.CompareOrdinal(this.appName, gnarClientEnvironment.appName);
                                    if (num2 < 0)
                                    {
                                        return num2;
                                    }
                                    else
                                    {
                                        if (num2 <= 0)
                                        {
                                            int num3 = string.CompareOrdinal(this.appVersion, gnarClientEnvironment.appVersion);
                                            if (num3 < 0)
                                            {
                                                return num3;
                                            }
                                            else
                                            {
                                                if (num3 <= 0)
                                                {
                                                    bool flag = this.isTest;
                                                    bool flag1 = gnarClientEnvironment.isTest;
                                                    if ((flag ? 1 : 0) < (flag1 ? 1 : 0))
                                                    {
                                                        return -1;
                                                    }
                                                    else
                                                    {
                                                        return (flag ? 1 : 0) > (flag1 ? 1 : 0) ? 1 : 0;
                                                    }
                                                }
                                                else
                                                {
                                                    return num3;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            return num2;
                                        }
                                    }
                                }
                                else
                                {
                                    return num1;
                                }
                            }
                        }
                        else
                        {
                            return num;
                        }
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if ((GnarClientEnvironment)obj == null)
                {
                    return 0;
                }
                return -1;
            }
        }

        /// <summary>
        /// Folds the fields into one running value in reverse declaration order: isTest,
        /// appVersion, appName, instanceId, containerId. Each step adds -1640531527, the field's
        /// hash, and the previous value shifted left 6 and right 2. Null strings add 0. Only the
        /// two id fields receive comp.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
            {
                return 0;
            }
            else
            {
                int hashCode = 0;
                // The running value starts at 0, so only the constant and the flag (1 or 0) count
                // here: true gives -1640531526 and false gives -1640531527.
                hashCode = -1640531527 + ((this.isTest ? 1 : 0) + ((hashCode << 6) + (hashCode >> 2)));
                int num = -1640531527;
                string str = this.appVersion;
                int num1;
                if (str != null)
                {
                    num1 = ((object)str).GetHashCode();
                }
                else
                {
                    num1 = 0;
                }
                // From here on the shift terms are nonzero, so the order of the fields changes the
                // final hash.
                hashCode = num + (num1 + ((hashCode << 6) + (hashCode >> 2)));
                int num2 = -1640531527;
                str = this.appName;
                int num3;
                if (str != null)
                {
                    num3 = ((object)str).GetHashCode();
                }
                else
                {
                    num3 = 0;
                }
                hashCode = num2 + (num3 + ((hashCode << 6) + (hashCode >> 2)));
                // The nested ids receive comp, so their own comparer-aware hashing is used.
                hashCode = -1640531527 + (this.instanceId.GetHashCode(comp) + ((hashCode << 6) + (hashCode >> 2)));
                hashCode = -1640531527 + (this.containerId.GetHashCode(comp) + ((hashCode << 6) + (hashCode >> 2)));
                return hashCode;
            }
        }

        /// <summary>
        /// Passes the F# generic equality comparer, so this returns the same value that F#
        /// structural hashing gets with that comparer.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Checks the fields in declaration order and stops at the first mismatch. The ids use
        /// their comparer-taking Equals and the strings use ordinal string.Equals. An obj of
        /// another type is unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                GnarClientEnvironment gnarClientEnvironment = obj as GnarClientEnvironment;
                if (gnarClientEnvironment != null)
                {
                    ContainerId containerId = this.containerId;
                    ContainerId containerId1 = gnarClientEnvironment.containerId;
                    if (containerId.Equals(containerId1, comp))
                    {
                        InstanceId instanceId = this.instanceId;
                        InstanceId instanceId1 = gnarClientEnvironment.instanceId;
                        if (instanceId.Equals(instanceId1, comp))
                        {
                            if (string.Equals(this.appName, gnarClientEnvironment.appName))
                            {
                                if (string.Equals(this.appVersion, gnarClientEnvironment.appVersion))
                                {
                                    // Reached only after every earlier field has matched, so the
                                    // flags decide the result.
                                    return this.isTest == gnarClientEnvironment.isTest;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return !(obj != null);
            }
        }

        /// <summary>
        /// The InstanceId comes from InstanceId.mkNew. Two calls with the same arguments give
        /// unequal environments whenever mkNew returns different ids.
        /// </summary>
        public static GnarClientEnvironment createForNewInstance(ContainerId containerId, string appName, string appVersion, bool isTest)
        {
            return new GnarClientEnvironment(containerId, InstanceId.mkNew(), appName, appVersion, isTest);
        }

        /// <summary>
        /// Makes the same field checks as the comparer overload, but the ids use their
        /// single-argument Equals. A null argument is unequal.
        /// </summary>
        public bool Equals(GnarClientEnvironment obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (this.containerId.Equals(obj.containerId))
                    {
                        if (this.instanceId.Equals(obj.instanceId))
                        {
                            if (string.Equals(this.appName, obj.appName))
                            {
                                if (string.Equals(this.appVersion, obj.appVersion))
                                {
                                    return this.isTest == obj.isTest;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return !(obj != null);
            }
        }

        /// <summary>
        /// Uses an as-cast and then the typed Equals, so null or any other type gives false.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            GnarClientEnvironment gnarClientEnvironment = obj as GnarClientEnvironment;
            if (gnarClientEnvironment != null)
            {
                return this.Equals(gnarClientEnvironment);
            }
            else
            {
                return false;
            }
        }
    }
};
