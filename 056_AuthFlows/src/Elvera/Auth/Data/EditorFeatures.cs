using System;
using System.Collections;
using System.Diagnostics;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>The editor features that the user's plan or institution turns on. A missing flag is off.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class EditorFeatures : IEquatable<EditorFeatures>, IStructuralEquatable, IComparable<EditorFeatures>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool proofit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool outlookEnabled;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool wordEnabled;

        public EditorFeatures(bool proofit, bool outlookEnabled, bool wordEnabled)
        {
            this.proofit = proofit;
            this.outlookEnabled = outlookEnabled;
            this.wordEnabled = wordEnabled;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool Proofit => this.proofit;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool OutlookEnabled => this.outlookEnabled;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool WordEnabled => this.wordEnabled;

        public static JsonReader<EditorFeatures> jsonReader =>
            JsonReader.apply(
                JsonReader.apply(
                    JsonReader.map(
                        FSharpFunc<bool, FSharpFunc<bool, FSharpFunc<bool, EditorFeatures>>>.FromConverter(proofit =>
                            FSharpFunc<bool, FSharpFunc<bool, EditorFeatures>>.FromConverter(outlook =>
                                FSharpFunc<bool, EditorFeatures>.FromConverter(word => new EditorFeatures(proofit, outlook, word)))),
                        JsonR.orDefault(false, JsonR.field("proofit", JsonR.Weak.@bool))),
                    JsonR.orDefault(false, JsonR.field("outlookEnabled", JsonR.Weak.@bool))),
                JsonR.orDefault(false, JsonR.field("wordEnabled", JsonR.Weak.@bool)));

        private int Bits => (this.proofit ? 4 : 0) | (this.outlookEnabled ? 2 : 0) | (this.wordEnabled ? 1 : 0);

        /// <summary>Field by field, false before true: the three flags read as the bits of one number.</summary>
        public int CompareTo(object obj, IComparer comp) => obj == null ? 1 : this.Bits.CompareTo(((EditorFeatures) obj).Bits);

        public int CompareTo(EditorFeatures obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => this.CompareTo(obj, LanguagePrimitives.GenericComparer);

        public int GetHashCode(IEqualityComparer comp) => this.Bits;

        public sealed override int GetHashCode() => this.Bits;

        public bool Equals(object obj, IEqualityComparer comp) => obj is EditorFeatures other && other.Bits == this.Bits;

        public bool Equals(EditorFeatures obj) => this.Equals(obj, LanguagePrimitives.GenericEqualityERComparer);

        public sealed override bool Equals(object obj) => this.Equals(obj as EditorFeatures);
    }
}
