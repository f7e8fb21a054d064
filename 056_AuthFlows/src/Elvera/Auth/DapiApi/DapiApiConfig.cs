using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.DapiApi
{
    /// <summary>The data API's addresses: the user's properties and the experiment groups (mimic), and the Origin header its client sends.</summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class DapiApiConfig
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string userPropsUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string mimicUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string originHeader;

        public DapiApiConfig(string userPropsUrl, string mimicUrl, string originHeader)
        {
            this.userPropsUrl = userPropsUrl;
            this.mimicUrl = mimicUrl;
            this.originHeader = originHeader;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string UserPropsUrl => this.userPropsUrl;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string MimicUrl => this.mimicUrl;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string OriginHeader => this.originHeader;

        /// <summary>The paths are appended to baseUrl as they are, as AuthApiConfig.CreateFromBaseUrl does.</summary>
        public static DapiApiConfig CreateFromBaseUrl(string baseUrl, string origin)
        {
            return new DapiApiConfig(baseUrl + "/props/v2", baseUrl + "/mimic", origin);
        }
    }
}
