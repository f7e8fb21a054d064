using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Interfaces
{
    /// <summary>The machine the add-in runs on: Windows, Internet Explorer, Office, .NET and the other add-ins.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class EnvironmentInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _osVersionBuild;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _osVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _ieVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _ieFullVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _ieEmulationHKCU;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _ieEmulationHKLM;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _officeApplicationName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _officeProductName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _officeBitCapacity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _officeGuid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _officeFileVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _officeVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _dotNetVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _dotNetReleaseNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<string> _addins;

        public EnvironmentInfo(string osVersionBuild, string osVersion, string ieVersion, string ieFullVersion, string ieEmulationHKCU, string ieEmulationHKLM, string officeApplicationName, string officeProductName, string officeBitCapacity, string officeGuid, string officeFileVersion, string officeVersion, string dotNetVersion, int dotNetReleaseNumber, FSharpList<string> addins)
        {
            this._osVersionBuild = osVersionBuild;
            this._osVersion = osVersion;
            this._ieVersion = ieVersion;
            this._ieFullVersion = ieFullVersion;
            this._ieEmulationHKCU = ieEmulationHKCU;
            this._ieEmulationHKLM = ieEmulationHKLM;
            this._officeApplicationName = officeApplicationName;
            this._officeProductName = officeProductName;
            this._officeBitCapacity = officeBitCapacity;
            this._officeGuid = officeGuid;
            this._officeFileVersion = officeFileVersion;
            this._officeVersion = officeVersion;
            this._dotNetVersion = dotNetVersion;
            this._dotNetReleaseNumber = dotNetReleaseNumber;
            this._addins = addins;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string OsVersionBuild => this._osVersionBuild;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string OsVersion => this._osVersion;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string IeVersion => this._ieVersion;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string IeFullVersion => this._ieFullVersion;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public string IeEmulationHKCU => this._ieEmulationHKCU;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public string IeEmulationHKLM => this._ieEmulationHKLM;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public string OfficeApplicationName => this._officeApplicationName;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public string OfficeProductName => this._officeProductName;

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public string OfficeBitCapacity => this._officeBitCapacity;

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public string OfficeGuid => this._officeGuid;

        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public string OfficeFileVersion => this._officeFileVersion;

        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public string OfficeVersion => this._officeVersion;

        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public string DotNetVersion => this._dotNetVersion;

        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public int DotNetReleaseNumber => this._dotNetReleaseNumber;

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public FSharpList<string> Addins => this._addins;
    }
}
