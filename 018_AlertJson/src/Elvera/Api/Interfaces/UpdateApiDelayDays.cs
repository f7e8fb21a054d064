using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>How many days an update waits after a failed installation or a failed loading.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class UpdateApiDelayDays
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<int> _installationFailed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<int> _loadingFailed;

        public UpdateApiDelayDays(FSharpOption<int> installationFailed, FSharpOption<int> loadingFailed)
        {
            this._installationFailed = installationFailed;
            this._loadingFailed = loadingFailed;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<int> InstallationFailed => this._installationFailed;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<int> LoadingFailed => this._loadingFailed;
    }
}
