using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.Data
{
    /// <summary>The names of the user groups that AuthUserData turns into its HasFreemiumGroup, HasFreebieGroup and HasClaimedGroup flags.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class SpecialGroups
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string freemium;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string freebie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string claimed;

        public SpecialGroups(string freemium, string freebie, string claimed)
        {
            this.freemium = freemium;
            this.freebie = freebie;
            this.claimed = claimed;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Freemium => this.freemium;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Freebie => this.freebie;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string Claimed => this.claimed;
    }
}
