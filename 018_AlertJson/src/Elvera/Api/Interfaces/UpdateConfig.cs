using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>Where the update feed is and what this installation is.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class UpdateConfig
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Version aey;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string aez;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool afb;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool afc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ulong afd;

        public UpdateConfig(Version currentVersion, string updateUrl, string baseInstallerUrl, bool hasDotNet45, bool isWindows7OrLater, ulong hardwareId)
        {
            this.aey = currentVersion;
            this.aez = updateUrl;
            this.afa = baseInstallerUrl;
            this.afb = hasDotNet45;
            this.afc = isWindows7OrLater;
            this.afd = hardwareId;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Version CurrentVersion => this.aey;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string UpdateUrl => this.aez;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string BaseInstallerUrl => this.afa;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public bool HasDotNet45 => this.afb;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool IsWindows7OrLater => this.afc;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public ulong HardwareId => this.afd;
    }
}
