using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.CommonApi
{
    /// <summary>Where the checking websocket is, and the origin the add-in sends.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CapiConfig
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string agg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string agh;

        public CapiConfig(string url, string originHeader)
        {
            this.agg = url;
            this.agh = originHeader;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Url => this.agg;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string OriginHeader => this.agh;

        /// <summary>The config for a checking service at capiUrl (a ws:// or wss:// address).</summary>
        public static CapiConfig CreateFromBaseUrl(string capiUrl, string originUrl) => new CapiConfig(capiUrl, originUrl);
    }
}
