using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>The user, as the update feed is told about them.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class UserInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool aff;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool afg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<long> afh;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<string> afj;

        public UserInfo(string userId, bool isPremium, bool activeSubscription, FSharpOption<long> institution, string currentVersion, FSharpList<string> experiments)
        {
            this.afe = userId;
            this.aff = isPremium;
            this.afg = activeSubscription;
            this.afh = institution;
            this.afi = currentVersion;
            this.afj = experiments;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string UserId => this.afe;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool IsPremium => this.aff;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool ActiveSubscription => this.afg;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<long> Institution => this.afh;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public string CurrentVersion => this.afi;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpList<string> Experiments => this.afj;
    }
}
