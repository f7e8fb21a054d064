using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>How the user's institution was set up: Managed (by its admins) or SelfServe. Cases without fields, one shared instance each.</summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    public sealed class OnboardingType : IComparable
    {
        public static class Tags
        {
            public const int Managed = 0;
            public const int SelfServe = 1;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        private static readonly OnboardingType _unique_Managed = new OnboardingType(Tags.Managed);
        private static readonly OnboardingType _unique_SelfServe = new OnboardingType(Tags.SelfServe);

        [DebuggerNonUserCode]
        internal OnboardingType(int tag)
        {
            this._tag = tag;
        }

        public int Tag => this._tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static OnboardingType Managed => _unique_Managed;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static OnboardingType SelfServe => _unique_SelfServe;

        /// <summary>The case that the service's "MANAGED" or "SELF_SERVED" names; None for any other value.</summary>
        public static FSharpOption<OnboardingType> ofString(string value)
        {
            switch (value)
            {
                case "MANAGED":
                    return FSharpOption<OnboardingType>.Some(Managed);
                case "SELF_SERVED":
                    return FSharpOption<OnboardingType>.Some(SelfServe);
                default:
                    return null;
            }
        }

        public int CompareTo(object obj) => obj == null ? 1 : this._tag - ((OnboardingType) obj)._tag;
    }
}
