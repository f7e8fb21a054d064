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
        internal FSharpOption<int> _dotnet;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<Version> _windows;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<Version> _office;

        public UpdateApiItemConstraints(FSharpOption<int> dotnet, FSharpOption<Version> windows, FSharpOption<Version> office)
        {
            this._dotnet = dotnet;
            this._windows = windows;
            this._office = office;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<int> Dotnet => this._dotnet;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<Version> Windows => this._windows;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<Version> Office => this._office;
    }
}
