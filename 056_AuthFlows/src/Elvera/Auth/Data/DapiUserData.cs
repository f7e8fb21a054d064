using System;
using System.Collections;
using System.Diagnostics;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>The experiment groups that the data API's mimic endpoint puts the user in.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class DapiUserData : IEquatable<DapiUserData>, IStructuralEquatable, IComparable<DapiUserData>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<string> groups;

        public DapiUserData(FSharpList<string> groups)
        {
            this.groups = groups;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpList<string> Groups => this.groups;

        /// <summary>A missing "groups" field is no groups.</summary>
        public static JsonReader<DapiUserData> jsonReader =>
            JsonReader.map(
                FSharpFunc<FSharpOption<FSharpList<string>>, DapiUserData>.FromConverter(groups => new DapiUserData(groups == null ? FSharpList<string>.Empty : groups.Value)),
                JsonR.optField("groups", JsonR.listOf(JsonR.@string)));

        public int CompareTo(object obj, IComparer comp)
        {
            DapiUserData other = (DapiUserData) obj;
            return other == null ? 1 : LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, this.groups, other.groups);
        }

        public int CompareTo(DapiUserData obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int GetHashCode(IEqualityComparer comp) => -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.groups);

        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp)
        {
            DapiUserData other = obj as DapiUserData;
            return other != null && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.groups, other.groups);
        }

        public bool Equals(DapiUserData obj) => this.Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => this.Equals(obj as DapiUserData);
    }
}
