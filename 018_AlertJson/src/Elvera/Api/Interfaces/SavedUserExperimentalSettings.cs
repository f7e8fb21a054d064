using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Auth.Data;

namespace Elvera.Api.Interfaces
{
    /// <summary>The experiment groups last read for a user, kept for when the data API gives none.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SavedUserExperimentalSettings
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _userId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DapiUserData _dapiUserData;

        public SavedUserExperimentalSettings(string userId, DapiUserData dapiUserData)
        {
            this._userId = userId;
            this._dapiUserData = dapiUserData;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string UserId => this._userId;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public DapiUserData DapiUserData => this._dapiUserData;

        public static SavedUserExperimentalSettings Empty => new SavedUserExperimentalSettings(null, new DapiUserData(FSharpList<string>.Empty));

        public static SavedUserExperimentalSettings Create(string userId, DapiUserData dapiUserData) => new SavedUserExperimentalSettings(userId, dapiUserData);
    }
}
