/*
 * Defines the identifier types used for tracking. ContainerId and InstanceId each wrap one string
 * produced by GnarHash.hashString, using the id12HexChars and id8HexChars lengths respectively.
 * ContainerIdOption is a two-case union holding either an Exists case that carries a ContainerId
 * or a shared Empty value. Outside this assembly, values come only from the static factories
 * deriveFromString, mkNew, NewExists and Empty, because the constructors are internal. Equality,
 * hashing and ordering are structural: the id types compare their strings ordinally, while the
 * option compares case tags first and then delegates to ContainerId.
 */
namespace Elvera.Tracking.Gnar
{
    using Microsoft.FSharp.Core;
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A safe wrapper around containerId type from the 'tracking' framework. A containerId
    /// uniquely identifies the document across different sessions, whereas an instanceId
    /// uniquely identifies the session.
    /// 
    /// The ContainerId string is a hash of document name, apptype and URL. The privacy setting
    /// determines which of those are used.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType | SourceConstructFlags.NonPublicRepresentation)]
    public sealed class ContainerId : IEquatable<ContainerId>, IStructuralEquatable, IComparable<ContainerId>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The hashed id string, set once in the constructor and never reassigned, so a
        /// ContainerId's hash code stays stable while it sits in a dictionary or set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Single-case factory, internal, so code outside the assembly gets a ContainerId through
        /// deriveFromString rather than wrapping an arbitrary string.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        internal static ContainerId NewContainerId(string item)
        {
            return new ContainerId(item);
        }

        internal ContainerId(string item) { this.item = item; }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        internal string Item
        {
            get
            {
                return this.item;
            }
        }

        /// <summary>
        /// Always 0 because the type has only one case; it matches the union shape described by the
        /// CompilationMapping attributes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int Tag
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Backs the DebuggerDisplay attribute, formatting the value with F# structured printing
        /// using the %+0.8A format instead of the %+A format that ToString uses.
        /// </summary>
        [SpecialName]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ContainerId, string>>(new PrintfFormat<FSharpFunc<ContainerId, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        /// <summary>
        /// Renders the value in F# structured-print form rather than as the bare id, so callers
        /// that need just the string should read AsString.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ContainerId, string>>(new PrintfFormat<FSharpFunc<ContainerId, string>, Unit, string, string, ContainerId>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders by string.CompareOrdinal on the wrapped strings, comparing char codes, so "B"
        /// sorts before "a". A null argument sorts first, so any instance compared with null
        /// returns 1.
        /// </summary>
        public int CompareTo(ContainerId obj)
        {
            if (this != null)
            {
                return obj != null ? string.CompareOrdinal(this.item, obj.item) : 1;
            }
            else
            {
                return obj != null ? -1 : 0;
            }
        }

        /// <summary>
        /// Uses a direct cast, so an argument of another type throws InvalidCastException, while a
        /// null argument passes through to the typed overload and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((ContainerId)obj);
        }

        /// <summary>
        /// Ignores comp and applies the same ordinal comparison as the typed overload, so sorting
        /// gives the same order whichever comparison interface a collection calls.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            ContainerId other = (ContainerId)obj;
            if (this != null)
            {
                return other != null ? string.CompareOrdinal(this.item, other.item) : 1;
            }
            else
            {
                return other != null ? -1 : 0;
            }
        }

        /// <summary>
        /// Mixes the string's hash into a seed. The comp argument is not used.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                ContainerId containerId = this;
                // Because num is 0 here, (num << 6) + (num >> 2) adds nothing, so the result is
                // just -1640531527 plus the string hash. For example, a null item gives
                // -1640531527, and the sum wraps around on overflow under default unchecked
                // arithmetic.
                num = 0;
                int num1 = -1640531527;
                string str = containerId.item;
                int num2;
                if (str != null)
                {
                    // string.GetHashCode can differ between processes on .NET Core, so this hash
                    // is only meaningful within one run and should not be persisted.
                    num2 = str.GetHashCode();
                }
                else
                {
                    num2 = 0;
                }
                num = num1 + (num2 + ((num << 6) + (num >> 2)));
                return num;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Routes through the structural overload so both hashing paths give the same value and
        /// stay consistent with Equals.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return this.GetHashCode(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Compares the wrapped strings with string.Equals, which is ordinal and case-sensitive,
        /// and ignores comp. A null argument or an object of another type yields false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                ContainerId containerId = obj as ContainerId;
                if (containerId != null)
                {
                    return string.Equals(this.item, containerId.item);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (obj != null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public string AsString
        {
            get
            {
                return this.item;
            }
        }

        /// <summary>
        /// Stores only the result of GnarHash.hashString at the id12HexChars length, never the
        /// input s itself.
        /// </summary>
        public static ContainerId deriveFromString(string s)
        {
            return ContainerId.NewContainerId(GnarHash.hashString(HashLength.id12HexChars, s));
        }

        /// <summary>
        /// Typed equality, called by Equals(object) and by ContainerIdOption.Equals, using the same
        /// ordinal string comparison as the structural overload.
        /// </summary>
        public bool Equals(ContainerId obj)
        {
            if (this != null)
            {
                return obj != null ? string.Equals(this.item, obj.item) : false;
            }
            else
            {
                return obj != null ? false : true;
            }
        }

        /// <summary>
        /// Uses an as-cast, so null or a non-ContainerId argument returns false instead of
        /// throwing, unlike CompareTo(object).
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            ContainerId containerId = obj as ContainerId;
            if (containerId != null)
            {
                return this.Equals(containerId);
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A safe wrapper around containerId type from the 'tracking' framework. A containerId
    /// uniquely identifies the document across different sessions, whereas an instanceId
    /// uniquely identifies the session.
    /// 
    /// The ContainerId string is a hash of document name, apptype and URL. The privacy setting
    /// determines which of those are used.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class ContainerIdOption : IEquatable<ContainerIdOption>, IStructuralEquatable, IComparable<ContainerIdOption>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The one shared Empty instance returned by the Empty property. IsEmpty and the equality
        /// methods test the case type, not reference identity, so they do not depend on this
        /// sharing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ContainerIdOption _unique_Empty = new ContainerIdOption._Empty();

        /// <summary>
        /// The internal constructor keeps the cases limited to Exists and _Empty, since no type
        /// outside this assembly can derive from ContainerIdOption.
        /// </summary>
        internal ContainerIdOption() { }

        /// <summary>
        /// Wraps the given ContainerId in a new Exists value. Each call allocates a new object, but
        /// equal payloads still compare equal structurally.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static ContainerIdOption NewExists(ContainerId item)
        {
            return new ContainerIdOption.Exists(item);
        }

        /// <summary>
        /// A type test on the Exists subclass, and the exact complement of IsEmpty for the two
        /// cases defined here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsExists
        {
            get
            {
                return this is ContainerIdOption.Exists;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static ContainerIdOption Empty
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get
            {
                return ContainerIdOption._unique_Empty;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsEmpty
        {
            get
            {
                return this is ContainerIdOption._Empty;
            }
        }

        /// <summary>
        /// Exists is 0 and Empty is 1. CompareTo subtracts these tags, so any Exists sorts before
        /// Empty: Exists compared with Empty gives 0 - 1 = -1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            get
            {
                if (this is ContainerIdOption._Empty)
                {
                    return 1;
                }
                return 0;
            }
        }

        [SpecialName]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ContainerIdOption, string>>(new PrintfFormat<FSharpFunc<ContainerIdOption, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ContainerIdOption, string>>(new PrintfFormat<FSharpFunc<ContainerIdOption, string>, Unit, string, string, ContainerIdOption>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Handles null the same way ContainerId does. Non-null pairs go to the structural overload
        /// with GenericComparer, which ends in ContainerId's ordinal string comparison.
        /// </summary>
        public int CompareTo(ContainerIdOption obj)
        {
            if (this != null)
            {
                return obj != null ? this.CompareTo((object)obj, Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer) : 1;
            }
            else
            {
                return obj != null ? -1 : 0;
            }
        }

        public int CompareTo(object obj)
        {
            return this.CompareTo((ContainerIdOption)obj);
        }

        /// <summary>
        /// Compares case tags first and looks at payloads only when both values are Exists. Two
        /// Empty values compare as 0, and a null argument gives 1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            ContainerIdOption other = (ContainerIdOption)obj;
            if (this != null)
            {
                if (other != null)
                {
                    int tag1 = this.Tag;
                    int tag2 = other.Tag;
                    if (tag1 == tag2)
                    {
                        if (this is ContainerIdOption.Exists)
                        {
                            ContainerIdOption.Exists exists = (ContainerIdOption.Exists)this;
                            ContainerIdOption.Exists exists1 = (ContainerIdOption.Exists)other;
                            // Delegates to ContainerId.CompareTo(object, IComparer), which ignores
                            // comp and compares the two id strings ordinally.
                            return exists.item.CompareTo((object)exists1.item, comp);
                        }
                        return 0;
                    }
                    return tag1 - tag2;
                }
                return 1;
            }
            else
            {
                return other != null ? -1 : 0;
            }
        }

        /// <summary>
        /// Empty always hashes to the constant 1. Exists seeds its hash from the payload's hash,
        /// and a null `this` case returns 0.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                ContainerIdOption.Exists exists;
                if (this is ContainerIdOption.Exists)
                {
                    exists = (ContainerIdOption.Exists)this;
                    num = 0;
                    // With num at 0 the shift terms vanish, so for a payload hash h the result is
                    // -1640531527 + h, wrapping on overflow. Since h already includes that
                    // constant once, it ends up added twice.
                    num = -1640531527 + (exists.item.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                    return num;
                }
                else
                {
                    if (this is ContainerIdOption._Empty)
                    {
                        return 1;
                    }
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        public sealed override int GetHashCode()
        {
            return this.GetHashCode(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Equal only when both values are the same case, and for Exists when their ContainerIds
        /// hold equal strings. comp is passed down, but ContainerId.Equals ignores it.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                ContainerIdOption containerIdOption = obj as ContainerIdOption;
                if (containerIdOption != null)
                {
                    ContainerIdOption containerIdOption0 = this;
                    ContainerIdOption containerIdOption1 = containerIdOption;
                    {
                        int cases = containerIdOption0.Tag;
                        int cases1 = containerIdOption1.Tag;
                        if (cases == cases1)
                        {
                            if (containerIdOption0 is ContainerIdOption.Exists)
                            {
                                ContainerIdOption.Exists exists = (ContainerIdOption.Exists)containerIdOption0;
                                ContainerIdOption.Exists exists1 = (ContainerIdOption.Exists)containerIdOption1;
                                return exists.item.Equals((object)exists1.item, comp);
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (obj != null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// An empty string if there is no value. This is useful for e.g. serialization.
        /// </summary>
        public string AsString
        {
            get
            {
                // The result is the empty string when there is no value, and the raw id string
                // otherwise.
                ContainerIdOption cidOption = this;
                if (cidOption is ContainerIdOption._Empty)
                {
                    return string.Empty;
                }

                // Anything that is not _Empty is treated as Exists, because those are the only two
                // cases.
                ContainerIdOption.Exists exists = (ContainerIdOption.Exists)cidOption;
                ContainerId cid = exists.item;
                return cid.item;
            }
        }

        /// <summary>
        /// Typed equality: values of different cases are unequal, two Empty values are equal, and
        /// two Exists values defer to ContainerId.Equals.
        /// </summary>
        public bool Equals(ContainerIdOption obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    ContainerIdOption containerIdOption = this;
                    ContainerIdOption containerIdOption1 = obj;
                    {
                        int tag1 = containerIdOption.Tag;
                        int tag2 = containerIdOption1.Tag;
                        if (tag1 == tag2)
                        {
                            if (containerIdOption is ContainerIdOption.Exists)
                            {
                                ContainerIdOption.Exists exists = (ContainerIdOption.Exists)containerIdOption;
                                ContainerIdOption.Exists exists1 = (ContainerIdOption.Exists)containerIdOption1;
                                return exists.item.Equals(exists1.item);
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (obj != null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Uses an as-cast, so null or a foreign type returns false rather than throwing.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            ContainerIdOption containerIdOption = obj as ContainerIdOption;
            if (containerIdOption != null)
            {
                return this.Equals(containerIdOption);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The case that carries a ContainerId. It is public so callers can type-test it and read
        /// Item, but its constructor is internal, so instances come from NewExists.
        /// </summary>
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [DebuggerTypeProxy(typeof(ExistsDebugTypeProxy))]
        [Serializable]
        public class Exists : ContainerIdOption
        {
            /// <summary>
            /// The wrapped id, readonly so an Exists value never changes its payload after
            /// construction.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly ContainerId item;

            internal Exists(ContainerId item) : base() { this.item = item; }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public ContainerId Item
            {
                get
                {
                    return this.item;
                }
            }
        }

        /// <summary>
        /// A data-less case that is internal, so outside code reaches it only through the Empty and
        /// IsEmpty members.
        /// </summary>
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [DebuggerTypeProxy(typeof(EmptyDebugTypeProxy))]
        [Serializable]
        internal class _Empty : ContainerIdOption
        {
            internal _Empty() : base() { }
        }

        /// <summary>
        /// Debugger view for Exists that shows the Item payload and hides the raw _obj reference.
        /// </summary>
        [SpecialName]
        internal class ExistsDebugTypeProxy
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal ContainerIdOption.Exists _obj;

            public ExistsDebugTypeProxy(ContainerIdOption.Exists obj)
            {
                this._obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public ContainerId Item
            {
                get
                {
                    return this._obj.item;
                }
            }
        }

        /// <summary>
        /// Debugger view for Empty, which has no members to show because the case carries no data.
        /// </summary>
        [SpecialName]
        internal class EmptyDebugTypeProxy
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal ContainerIdOption._Empty _obj;

            public EmptyDebugTypeProxy(ContainerIdOption._Empty obj)
            {
                this._obj = obj;
            }
        }
    }

    /// <summary>
    /// A safe wrapper around instanceId type from the 'tracking' framework. An instanceId
    /// uniquely identifies the app/extension session. A normal containerId uniquely identifies
    /// the document being edited across different sessions.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType | SourceConstructFlags.NonPublicRepresentation)]
    public sealed class InstanceId : IEquatable<InstanceId>, IStructuralEquatable, IComparable<InstanceId>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The hashed session id, set only in the constructor, so an InstanceId is immutable and
        /// safe to use as a dictionary key.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Internal single-case factory; outside the assembly, InstanceIds come only from
        /// deriveFromString or mkNew.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        internal static InstanceId NewInstanceId(string item)
        {
            return new InstanceId(item);
        }

        internal InstanceId(string item) { this.item = item; }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        internal string Item
        {
            get
            {
                return this.item;
            }
        }

        /// <summary>
        /// Always 0 because InstanceId has a single case, as with ContainerId.Tag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int Tag
        {
            get
            {
                return 0;
            }
        }

        [SpecialName]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<InstanceId, string>>(new PrintfFormat<FSharpFunc<InstanceId, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<InstanceId, string>>(new PrintfFormat<FSharpFunc<InstanceId, string>, Unit, string, string, InstanceId>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders the same way as ContainerId: ordinal string comparison, with a null argument
        /// sorting first so any instance compared with null returns 1.
        /// </summary>
        public int CompareTo(InstanceId obj)
        {
            if (this != null)
            {
                return obj != null ? string.CompareOrdinal(this.item, obj.item) : 1;
            }
            else
            {
                return obj != null ? -1 : 0;
            }
        }

        /// <summary>
        /// A direct cast, so an argument of another type throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((InstanceId)obj);
        }

        /// <summary>
        /// Ignores comp and uses the same ordinal ordering as the typed overload, so results match
        /// whichever comparison interface is used.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            InstanceId other = (InstanceId)obj;
            if (this != null)
            {
                return other != null ? string.CompareOrdinal(this.item, other.item) : 1;
            }
            else
            {
                return other != null ? -1 : 0;
            }
        }

        /// <summary>
        /// Uses the same mixing as ContainerId. With num at 0 the result is -1640531527 plus the
        /// string hash, or exactly -1640531527 for a null item, and the result is only stable
        /// within one process.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                InstanceId instanceId = this;
                num = 0;
                int num1 = -1640531527;
                string str = instanceId.item;
                int num2;
                if (str != null)
                {
                    num2 = str.GetHashCode();
                }
                else
                {
                    num2 = 0;
                }
                num = num1 + (num2 + ((num << 6) + (num >> 2)));
                return num;
            }
            else
            {
                return 0;
            }
        }

        public sealed override int GetHashCode()
        {
            return this.GetHashCode(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Compares the strings ordinally with string.Equals and ignores comp. A null argument or
        /// one of another type gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                InstanceId instanceId = obj as InstanceId;
                if (instanceId != null)
                {
                    return string.Equals(this.item, instanceId.item);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (obj != null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Returns the raw hashed id for serialization, unlike ToString, which returns the F#
        /// structured-print form.
        /// </summary>
        public string AsString
        {
            get
            {
                return this.item;
            }
        }

        /// <summary>
        /// Works like ContainerId.deriveFromString but hashes at the id8HexChars length instead of
        /// id12HexChars, and stores only the hash, not s.
        /// </summary>
        public static InstanceId deriveFromString(string s)
        {
            return InstanceId.NewInstanceId(GnarHash.hashString(HashLength.id8HexChars, s));
        }

        /// <summary>
        /// Creates a fresh random GUID on each call and formats it with the default ToString, the
        /// 36-character hyphenated form.
        /// </summary>
        public static InstanceId mkNew()
        {
            string str = Guid.NewGuid().ToString();
            // The GUID text is then hashed to the id8HexChars length, and only the hash is stored;
            // the GUID itself is not kept.
            return InstanceId.NewInstanceId(GnarHash.hashString(HashLength.id8HexChars, str));
        }

        /// <summary>
        /// Typed equality using ordinal, case-sensitive string comparison, which Equals(object)
        /// relies on.
        /// </summary>
        public bool Equals(InstanceId obj)
        {
            if (this != null)
            {
                return obj != null ? string.Equals(this.item, obj.item) : false;
            }
            else
            {
                return obj != null ? false : true;
            }
        }

        /// <summary>
        /// Uses an as-cast, so null or a non-InstanceId argument returns false without throwing.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            InstanceId instanceId = obj as InstanceId;
            if (instanceId != null)
            {
                return this.Equals(instanceId);
            }
            else
            {
                return false;
            }
        }
    }
}
