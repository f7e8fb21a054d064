using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>A release in the update feed.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class UpdateApiItem
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Version _version;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _installerUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _sha1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<DateTime> _releaseDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<UpdateApiItemConstraints> _constraints;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<UpdateApiDelayDays> _delayDays;

        public UpdateApiItem(Version version, string installerUrl, string sha1, FSharpOption<DateTime> releaseDate, FSharpOption<UpdateApiItemConstraints> constraints, FSharpOption<UpdateApiDelayDays> delayDays)
        {
            this._version = version;
            this._installerUrl = installerUrl;
            this._sha1 = sha1;
            this._releaseDate = releaseDate;
            this._constraints = constraints;
            this._delayDays = delayDays;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Version Version => this._version;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string InstallerUrl => this._installerUrl;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string Sha1 => this._sha1;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<DateTime> ReleaseDate => this._releaseDate;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<UpdateApiItemConstraints> Constraints => this._constraints;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpOption<UpdateApiDelayDays> DelayDays => this._delayDays;
    }
}
