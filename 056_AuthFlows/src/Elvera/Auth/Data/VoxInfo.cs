using System;
using System.Collections;
using System.Diagnostics;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>The institution's brand voice: its company name and logo, and whether its style guide is on.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class VoxInfo : IEquatable<VoxInfo>, IStructuralEquatable, IComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> companyName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> logoUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool styleGuideEnabled;

        public VoxInfo(FSharpOption<string> companyName, FSharpOption<string> logoUrl, bool styleGuideEnabled)
        {
            this.companyName = companyName;
            this.logoUrl = logoUrl;
            this.styleGuideEnabled = styleGuideEnabled;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<string> CompanyName => this.companyName;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> LogoUrl => this.logoUrl;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool StyleGuideEnabled => this.styleGuideEnabled;

        /// <summary>Name and logo may be missing or null; a missing styleGuideEnabled is false.</summary>
        public static JsonReader<VoxInfo> jsonReader =>
            JsonReader.apply(
                JsonReader.apply(
                    JsonReader.map(
                        FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, FSharpFunc<bool, VoxInfo>>>.FromConverter(name =>
                            FSharpFunc<FSharpOption<string>, FSharpFunc<bool, VoxInfo>>.FromConverter(logo =>
                                FSharpFunc<bool, VoxInfo>.FromConverter(styleGuide => new VoxInfo(name, logo, styleGuide)))),
                        JsonR.optOptionField("companyName", JsonR.@string)),
                    JsonR.optOptionField("logoUrl", JsonR.@string)),
                JsonR.orDefault(false, JsonR.field("styleGuideEnabled", JsonR.Weak.@bool)));

        public int CompareTo(object obj)
        {
            VoxInfo other = (VoxInfo) obj;
            if (other == null)
                return 1;
            int num = LanguagePrimitives.HashCompare.GenericComparisonIntrinsic(this.companyName, other.companyName);
            if (num == 0)
                num = LanguagePrimitives.HashCompare.GenericComparisonIntrinsic(this.logoUrl, other.logoUrl);
            return num != 0 ? num : this.styleGuideEnabled.CompareTo(other.styleGuideEnabled);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int num = -1640531527 + (this.styleGuideEnabled ? 1 : 0);
            num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.logoUrl) + ((num << 6) + (num >> 2)));
            return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.companyName) + ((num << 6) + (num >> 2)));
        }

        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp)
        {
            VoxInfo other = obj as VoxInfo;
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.companyName, other.companyName)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.logoUrl, other.logoUrl)
                && this.styleGuideEnabled == other.styleGuideEnabled;
        }

        public bool Equals(VoxInfo obj) => this.Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => this.Equals(obj as VoxInfo);
    }
}
