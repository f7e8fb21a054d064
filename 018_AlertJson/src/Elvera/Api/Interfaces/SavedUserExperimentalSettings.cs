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
        internal string ada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DapiUserData adb;

        public SavedUserExperimentalSettings(string userId, DapiUserData dapiUserData)
        {
            this.ada = userId;
            this.adb = dapiUserData;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string UserId => this.ada;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public DapiUserData DapiUserData => this.adb;

        public static SavedUserExperimentalSettings Empty => new SavedUserExperimentalSettings(null, new DapiUserData(FSharpList<string>.Empty));

        public static SavedUserExperimentalSettings Create(string userId, DapiUserData dapiUserData) => new SavedUserExperimentalSettings(userId, dapiUserData);
    }
}
