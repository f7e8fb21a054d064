/*
 * A struct for the latest release's version, download URI and hash. JsonProperty lets Json.NET
 * fill the private setters.
 */
using System;
using Newtonsoft.Json;

namespace Elvera.Desktop.Services.AppUpdater
{
    public struct LatestVersionInfo
    {
        [JsonProperty] public Version Version { get; private set; }

        [JsonProperty] public Uri Download { get; private set; }

        [JsonProperty] public string Hash { get; private set; }
    }
}
