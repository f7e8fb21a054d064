using System;
using System.Collections;
using System.Diagnostics;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>
    /// The user's stored properties that the add-in reads: the dialect the user chose (strong) and
    /// the one guessed for them (weak). Read from the data API's props and from the user's
    /// "settings" field.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class Settings : IEquatable<Settings>, IStructuralEquatable, IComparable<Settings>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> dialectStrong;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> dialectWeak;

        public Settings(FSharpOption<string> dialectStrong, FSharpOption<string> dialectWeak)
        {
            this.dialectStrong = dialectStrong;
            this.dialectWeak = dialectWeak;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<string> DialectStrong => this.dialectStrong;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> DialectWeak => this.dialectWeak;

        /// <summary>Both fields may be missing; a field that is there must be a string.</summary>
        public static JsonReader<Settings> jsonReader =>
            JsonReader.apply(
                JsonReader.map(
                    FSharpFunc<FSharpOption<string>, FSharpFunc<FSharpOption<string>, Settings>>.FromConverter(strong =>
                        FSharpFunc<FSharpOption<string>, Settings>.FromConverter(weak => new Settings(strong, weak))),
                    JsonR.optField("dialectStrong", JsonR.@string)),
                JsonR.optField("dialectWeak", JsonR.@string));

        public int CompareTo(object obj, IComparer comp)
        {
            Settings other = (Settings) obj;
            if (other == null)
                return 1;
            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, this.dialectStrong, other.dialectStrong);
            return num != 0 ? num : LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, this.dialectWeak, other.dialectWeak);
        }

        public int CompareTo(Settings obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int GetHashCode(IEqualityComparer comp)
        {
            int num = -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.dialectWeak);
            return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.dialectStrong) + ((num << 6) + (num >> 2)));
        }

        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp)
        {
            Settings other = obj as Settings;
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.dialectStrong, other.dialectStrong)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, this.dialectWeak, other.dialectWeak);
        }

        public bool Equals(Settings obj) => this.Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => this.Equals(obj as Settings);
    }
}
