using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.SubscriptionApi
{
    /// <summary>Where the subscription service is.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SubscriptionApiConfig
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _subscriptionUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _originHeader;

        public SubscriptionApiConfig(string subscriptionUrl, string originHeader)
        {
            this._subscriptionUrl = subscriptionUrl;
            this._originHeader = originHeader;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string SubscriptionUrl => this._subscriptionUrl;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string OriginHeader => this._originHeader;

        /// <summary>The config for a subscription service at baseUrl.</summary>
        public static SubscriptionApiConfig CreateFromBaseUrl(string baseUrl, string originUrl) =>
            new SubscriptionApiConfig(baseUrl.TrimEnd('/') + "/subscription", originUrl);
    }
}
