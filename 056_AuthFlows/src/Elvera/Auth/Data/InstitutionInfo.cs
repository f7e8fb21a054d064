using System;
using System.Collections;
using System.Diagnostics;
using AuthFlows;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>The institution (business, school, ...) that the user belongs to.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class InstitutionInfo : IEquatable<InstitutionInfo>, IStructuralEquatable, IComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool voxEnabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<VoxInfo> voxInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<OrganizationType> organizationType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<OnboardingType> onboardingType;

        public InstitutionInfo(string id, string name, bool voxEnabled, FSharpOption<VoxInfo> voxInfo, FSharpOption<OrganizationType> organizationType, FSharpOption<OnboardingType> onboardingType)
        {
            this.id = id;
            this.name = name;
            this.voxEnabled = voxEnabled;
            this.voxInfo = voxInfo;
            this.organizationType = organizationType;
            this.onboardingType = onboardingType;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Id => this.id;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Name => this.name;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool VoxEnabled => this.voxEnabled;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<VoxInfo> VoxInfo => this.voxInfo;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<OrganizationType> OrganizationType => this.organizationType;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpOption<OnboardingType> OnboardingType => this.onboardingType;

        /// <summary>
        /// "id" (a number or a string) is required; the rest may be missing. An organization or
        /// onboarding type that names no case is None.
        /// </summary>
        public static JsonReader<InstitutionInfo> jsonReader =>
            JsonReader<InstitutionInfo>.NewJsonReader(FSharpFunc<JsonValue, Result<InstitutionInfo, JsonError>>.FromConverter(json =>
            {
                JsonError error = null;
                if (!AuthUserJsonBinder.TryRead(JsonR.field("id", JsonR.Weak.@string), json, ref error, out string id)
                    || !AuthUserJsonBinder.TryRead(JsonR.orDefault("", JsonR.field("name", JsonR.@string)), json, ref error, out string name)
                    || !AuthUserJsonBinder.TryRead(JsonR.orDefault(false, JsonR.field("voxEnabled", JsonR.Weak.@bool)), json, ref error, out bool voxEnabled)
                    || !AuthUserJsonBinder.TryRead(JsonR.optOptionField("voxInfo", Data.VoxInfo.jsonReader), json, ref error, out FSharpOption<VoxInfo> voxInfo)
                    || !AuthUserJsonBinder.TryRead(JsonR.optOptionField("organizationType", JsonR.@string), json, ref error, out FSharpOption<string> organizationType)
                    || !AuthUserJsonBinder.TryRead(JsonR.optOptionField("onboardingType", JsonR.@string), json, ref error, out FSharpOption<string> onboardingType))
                {
                    return Result<InstitutionInfo, JsonError>.NewError(error);
                }
                return Result<InstitutionInfo, JsonError>.NewOk(new InstitutionInfo(id, name, voxEnabled, voxInfo,
                    organizationType == null ? null : Data.OrganizationType.ofString(organizationType.Value),
                    onboardingType == null ? null : Data.OnboardingType.ofString(onboardingType.Value)));
            }));

        public int CompareTo(object obj)
        {
            InstitutionInfo other = (InstitutionInfo) obj;
            if (other == null)
                return 1;
            int num = string.CompareOrdinal(this.id, other.id);
            if (num == 0)
                num = string.CompareOrdinal(this.name, other.name);
            if (num == 0)
                num = this.voxEnabled.CompareTo(other.voxEnabled);
            if (num == 0)
                num = LanguagePrimitives.HashCompare.GenericComparisonIntrinsic(this.voxInfo, other.voxInfo);
            if (num == 0)
                num = LanguagePrimitives.HashCompare.GenericComparisonIntrinsic(this.organizationType, other.organizationType);
            return num != 0 ? num : LanguagePrimitives.HashCompare.GenericComparisonIntrinsic(this.onboardingType, other.onboardingType);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.voxInfo);
            num = -1640531527 + ((this.voxEnabled ? 1 : 0) + ((num << 6) + (num >> 2)));
            num = -1640531527 + ((this.name == null ? 0 : this.name.GetHashCode()) + ((num << 6) + (num >> 2)));
            return -1640531527 + ((this.id == null ? 0 : this.id.GetHashCode()) + ((num << 6) + (num >> 2)));
        }

        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp)
        {
            InstitutionInfo other = obj as InstitutionInfo;
            return other != null
                && string.Equals(this.id, other.id)
                && string.Equals(this.name, other.name)
                && this.voxEnabled == other.voxEnabled
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.voxInfo, other.voxInfo)
                && this.organizationType?.Value == other.organizationType?.Value
                && this.onboardingType?.Value == other.onboardingType?.Value;
        }

        public bool Equals(InstitutionInfo obj) => this.Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => this.Equals(obj as InstitutionInfo);
    }
}
