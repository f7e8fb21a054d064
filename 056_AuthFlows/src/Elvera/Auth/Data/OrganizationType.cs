using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>The kind of the user's institution. Cases without fields, one shared instance each.</summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    public sealed class OrganizationType : IComparable
    {
        public static class Tags
        {
            public const int Business = 0;
            public const int K12 = 1;
            public const int Educational = 2;
            public const int Government = 3;
            public const int Ngo = 4;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        private static readonly OrganizationType _unique_Business = new OrganizationType(Tags.Business);
        private static readonly OrganizationType _unique_K12 = new OrganizationType(Tags.K12);
        private static readonly OrganizationType _unique_Educational = new OrganizationType(Tags.Educational);
        private static readonly OrganizationType _unique_Government = new OrganizationType(Tags.Government);
        private static readonly OrganizationType _unique_Ngo = new OrganizationType(Tags.Ngo);

        [DebuggerNonUserCode]
        internal OrganizationType(int tag)
        {
            this._tag = tag;
        }

        public int Tag => this._tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static OrganizationType Business => _unique_Business;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static OrganizationType K12 => _unique_K12;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static OrganizationType Educational => _unique_Educational;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static OrganizationType Government => _unique_Government;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static OrganizationType Ngo => _unique_Ngo;

        public bool IsK12 => this._tag == 1;

        public bool IsEducational => this._tag == 2;

        /// <summary>The case that the service's "BUSINESS", "K12", "EDU", "GOV" or "NGO" names; None for any other value.</summary>
        public static FSharpOption<OrganizationType> ofString(string value)
        {
            switch (value)
            {
                case "BUSINESS":
                    return FSharpOption<OrganizationType>.Some(Business);
                case "K12":
                    return FSharpOption<OrganizationType>.Some(K12);
                case "EDU":
                    return FSharpOption<OrganizationType>.Some(Educational);
                case "GOV":
                    return FSharpOption<OrganizationType>.Some(Government);
                case "NGO":
                    return FSharpOption<OrganizationType>.Some(Ngo);
                default:
                    return null;
            }
        }

        public int CompareTo(object obj) => obj == null ? 1 : this._tag - ((OrganizationType) obj)._tag;
    }
}
