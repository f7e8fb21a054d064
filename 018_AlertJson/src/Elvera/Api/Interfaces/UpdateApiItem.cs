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
        internal Version aes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string aet;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string aeu;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<DateTime> aev;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<UpdateApiItemConstraints> aew;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<UpdateApiDelayDays> aex;

        public UpdateApiItem(Version version, string installerUrl, string sha1, FSharpOption<DateTime> releaseDate, FSharpOption<UpdateApiItemConstraints> constraints, FSharpOption<UpdateApiDelayDays> delayDays)
        {
            this.aes = version;
            this.aet = installerUrl;
            this.aeu = sha1;
            this.aev = releaseDate;
            this.aew = constraints;
            this.aex = delayDays;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Version Version => this.aes;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string InstallerUrl => this.aet;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string Sha1 => this.aeu;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<DateTime> ReleaseDate => this.aev;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpOption<UpdateApiItemConstraints> Constraints => this.aew;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpOption<UpdateApiDelayDays> DelayDays => this.aex;
    }
}
