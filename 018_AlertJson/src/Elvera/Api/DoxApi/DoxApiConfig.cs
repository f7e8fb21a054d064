using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.DoxApi
{
    /// <summary>Where the proofreading-order service is.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class DoxApiConfig
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Uri agb;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Uri agc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string agd;

        public DoxApiConfig(Uri turnaroundOptionsUrl, Uri createJobUrl, string originHeader)
        {
            this.agb = turnaroundOptionsUrl;
            this.agc = createJobUrl;
            this.agd = originHeader;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Uri TurnaroundOptionsUrl => this.agb;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public Uri CreateJobUrl => this.agc;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string OriginHeader => this.agd;

        /// <summary>The config for a proofreading-order service at baseUrl.</summary>
        public static DoxApiConfig CreateFromBaseUrl(string baseUrl, string originUrl)
        {
            string root = baseUrl.TrimEnd('/');
            return new DoxApiConfig(new Uri(root + "/turnaround"), new Uri(root + "/jobs"), originUrl);
        }
    }
}
