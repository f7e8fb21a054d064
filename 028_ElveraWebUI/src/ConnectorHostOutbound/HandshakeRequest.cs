/*
 * Immutable value with a protocol number, client and version strings, a container identifier and
 * an options object, each serialized under the JSON name on its property. Equality compares all
 * five members, and Deconstruct yields them in constructor order.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutbound
{
    public readonly record struct HandshakeRequest : IEquatable<HandshakeRequest>
    {
        public HandshakeRequest(int ProtocolVersion, string Client, string Version, string ContainerId, HandshakeOptions Options)
        {
            this.ProtocolVersion = ProtocolVersion;
            this.Client = Client;
            this.Version = Version;
            this.ContainerId = ContainerId;
            this.Options = Options;
        }

        [JsonPropertyName("protocolVersion")]
        public int ProtocolVersion { get; init; }

        [JsonPropertyName("client")]
        public string Client { get; init; }

        [JsonPropertyName("version")]
        public string Version { get; init; }

        /// <summary>
        /// Wire name is containerId with a lower-case d, unlike the documentID spelling in the
        /// document values; changing either spelling changes the JSON produced.
        /// </summary>
        [JsonPropertyName("containerId")]
        public string ContainerId { get; init; }

        /// <summary>
        /// Whole-value equality depends on how HandshakeOptions compares, since synthesized record
        /// equality uses that type's default comparer.
        /// </summary>
        [JsonPropertyName("options")]
        public HandshakeOptions Options { get; init; }

        public void Deconstruct(out int ProtocolVersion, out string Client, out string Version, out string ContainerId, out HandshakeOptions Options)
        {
            ProtocolVersion = this.ProtocolVersion;
            Client = this.Client;
            Version = this.Version;
            ContainerId = this.ContainerId;
            Options = this.Options;
        }
    }
}
