/*
 * Immutable value mirroring HandshakeRequest without the container identifier: protocol number,
 * client, version and options, under the same JSON names. Deconstruct yields these four in
 * constructor order.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutbound
{
    public readonly record struct HandshakeResponse : IEquatable<HandshakeResponse>
    {
        public HandshakeResponse(int ProtocolVersion, string Client, string Version, HandshakeOptions Options)
        {
            this.ProtocolVersion = ProtocolVersion;
            this.Client = Client;
            this.Version = Version;
            this.Options = Options;
        }

        /// <summary>
        /// Stored as given with no check in this type; a default instance holds 0 here and null in
        /// both strings.
        /// </summary>
        [JsonPropertyName("protocolVersion")]
        public int ProtocolVersion { get; init; }

        [JsonPropertyName("client")]
        public string Client { get; init; }

        [JsonPropertyName("version")]
        public string Version { get; init; }

        [JsonPropertyName("options")]
        public HandshakeOptions Options { get; init; }

        public void Deconstruct(out int ProtocolVersion, out string Client, out string Version, out HandshakeOptions Options)
        {
            ProtocolVersion = this.ProtocolVersion;
            Client = this.Client;
            Version = this.Version;
            Options = this.Options;
        }
    }
}
