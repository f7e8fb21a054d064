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
        internal Uri _turnaroundOptionsUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Uri _createJobUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _originHeader;

        public DoxApiConfig(Uri turnaroundOptionsUrl, Uri createJobUrl, string originHeader)
        {
            this._turnaroundOptionsUrl = turnaroundOptionsUrl;
            this._createJobUrl = createJobUrl;
            this._originHeader = originHeader;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Uri TurnaroundOptionsUrl => this._turnaroundOptionsUrl;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public Uri CreateJobUrl => this._createJobUrl;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string OriginHeader => this._originHeader;

        /// <summary>The config for a proofreading-order service at baseUrl.</summary>
        public static DoxApiConfig CreateFromBaseUrl(string baseUrl, string originUrl)
        {
            string root = baseUrl.TrimEnd('/');
            return new DoxApiConfig(new Uri(root + "/turnaround"), new Uri(root + "/jobs"), originUrl);
        }
    }
}
