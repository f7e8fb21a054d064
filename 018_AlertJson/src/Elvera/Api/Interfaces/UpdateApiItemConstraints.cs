using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>What an update needs of the machine: a .NET release number, a Windows version, an Office version.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class UpdateApiItemConstraints
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<int> _releaseNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<Version> _windowsVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<Version> _officeVersion;

        public UpdateApiItemConstraints(FSharpOption<int> releaseNumber, FSharpOption<Version> windowsVersion, FSharpOption<Version> officeVersion)
        {
            this._releaseNumber = releaseNumber;
            this._windowsVersion = windowsVersion;
            this._officeVersion = officeVersion;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<int> ReleaseNumber => this._releaseNumber;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<Version> WindowsVersion => this._windowsVersion;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<Version> OfficeVersion => this._officeVersion;
    }
}
