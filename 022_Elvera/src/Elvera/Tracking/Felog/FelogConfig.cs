using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Felog
{
    /// <summary>
    /// Where the front-end log service is: its base URL (a "{0}" in it takes the environment's
    /// name, see FelogClient), the origin of the add-in, and the HTTP timeout of one send.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class FelogConfig
    {
        internal readonly string baseUrl;
        internal readonly string originHeader;
        internal readonly TimeSpan httpTimeout;

        public FelogConfig(string baseUrl, string originHeader, TimeSpan httpTimeout)
        {
            this.baseUrl = baseUrl;
            this.originHeader = originHeader;
            this.httpTimeout = httpTimeout;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string BaseUrl
        {
            get { return this.baseUrl; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string OriginHeader
        {
            get { return this.originHeader; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TimeSpan HttpTimeout
        {
            get { return this.httpTimeout; }
        }

        public static FelogConfig FromUrls(string felogUrl, string originUrl)
        {
            return new FelogConfig(felogUrl, originUrl, TimeSpan.FromSeconds(10.0));
        }
    }
}
