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
        internal string _url;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _originHeader;

        public CapiConfig(string url, string originHeader)
        {
            this._url = url;
            this._originHeader = originHeader;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Url => this._url;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string OriginHeader => this._originHeader;

        /// <summary>The config for a checking service at capiUrl (a ws:// or wss:// address).</summary>
        public static CapiConfig CreateFromBaseUrl(string capiUrl, string originUrl) => new CapiConfig(capiUrl, originUrl);
    }
}
