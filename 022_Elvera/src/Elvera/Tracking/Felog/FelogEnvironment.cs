using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Felog
{
    /// <summary>The application that logs: its name, version and environment (e.g. "prod").</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class FelogEnvironment
    {
        internal readonly string app;
        internal readonly string version;
        internal readonly string environment;

        public FelogEnvironment(string app, string version, string environment)
        {
            this.app = app;
            this.version = version;
            this.environment = environment;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string App
        {
            get { return this.app; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Version
        {
            get { return this.version; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string Environment
        {
            get { return this.environment; }
        }
    }
}
