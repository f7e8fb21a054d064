using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.EndpointsApi
{
    /// <summary>Where the web pages that the add-in links to are.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class EndpointsApiConfig
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _redirectUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _clientVersion;

        public EndpointsApiConfig(string redirectUrl, string clientVersion)
        {
            this._redirectUrl = redirectUrl;
            this._clientVersion = clientVersion;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string RedirectUrl => this._redirectUrl;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string ClientVersion => this._clientVersion;
    }
}
