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
        internal string _userId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _isPremium;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _activeSubscription;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<long> _institution;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _currentVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<string> _experiments;

        public UserInfo(string userId, bool isPremium, bool activeSubscription, FSharpOption<long> institution, string currentVersion, FSharpList<string> experiments)
        {
            this._userId = userId;
            this._isPremium = isPremium;
            this._activeSubscription = activeSubscription;
            this._institution = institution;
            this._currentVersion = currentVersion;
            this._experiments = experiments;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string UserId => this._userId;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool IsPremium => this._isPremium;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool ActiveSubscription => this._activeSubscription;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<long> Institution => this._institution;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public string CurrentVersion => this._currentVersion;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpList<string> Experiments => this._experiments;
    }
}
