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
        internal Version _currentVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _updateUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _baseInstallerUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _hasDotNet45;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool _isWindows7OrLater;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ulong _hardwareId;

        public UpdateConfig(Version currentVersion, string updateUrl, string baseInstallerUrl, bool hasDotNet45, bool isWindows7OrLater, ulong hardwareId)
        {
            this._currentVersion = currentVersion;
            this._updateUrl = updateUrl;
            this._baseInstallerUrl = baseInstallerUrl;
            this._hasDotNet45 = hasDotNet45;
            this._isWindows7OrLater = isWindows7OrLater;
            this._hardwareId = hardwareId;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Version CurrentVersion => this._currentVersion;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string UpdateUrl => this._updateUrl;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string BaseInstallerUrl => this._baseInstallerUrl;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public bool HasDotNet45 => this._hasDotNet45;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool IsWindows7OrLater => this._isWindows7OrLater;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public ulong HardwareId => this._hardwareId;
    }
}
