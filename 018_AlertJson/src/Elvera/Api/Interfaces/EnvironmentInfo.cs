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
        internal string afk;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afn;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afq;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afr;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string aft;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afu;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _officeVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string afv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int afw;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<string> afx;

        public EnvironmentInfo(string osVersionBuild, string osVersion, string ieVersion, string ieFullVersion, string ieEmulationHKCU, string ieEmulationHKLM, string officeApplicationName, string officeProductName, string officeBitCapacity, string officeGuid, string officeFileVersion, string officeVersion, string dotNetVersion, int dotNetReleaseNumber, FSharpList<string> addins)
        {
            this.afk = osVersionBuild;
            this.afl = osVersion;
            this.afm = ieVersion;
            this.afn = ieFullVersion;
            this.afo = ieEmulationHKCU;
            this.afp = ieEmulationHKLM;
            this.afq = officeApplicationName;
            this.afr = officeProductName;
            this.afs = officeBitCapacity;
            this.aft = officeGuid;
            this.afu = officeFileVersion;
            this._officeVersion = officeVersion;
            this.afv = dotNetVersion;
            this.afw = dotNetReleaseNumber;
            this.afx = addins;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string OsVersionBuild => this.afk;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string OsVersion => this.afl;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string IeVersion => this.afm;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string IeFullVersion => this.afn;

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public string IeEmulationHKCU => this.afo;

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public string IeEmulationHKLM => this.afp;

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public string OfficeApplicationName => this.afq;

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public string OfficeProductName => this.afr;

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public string OfficeBitCapacity => this.afs;

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public string OfficeGuid => this.aft;

        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public string OfficeFileVersion => this.afu;

        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public string OfficeVersion => this._officeVersion;

        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public string DotNetVersion => this.afv;

        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public int DotNetReleaseNumber => this.afw;

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public FSharpList<string> Addins => this.afx;
    }
}
