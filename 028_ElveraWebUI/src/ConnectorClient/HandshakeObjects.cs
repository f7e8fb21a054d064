/*
 * Immutable records that System.Text.Json serializes as a handshake request and its options; the
 * attributes fix the JSON names, so renaming C# members leaves the wire format unchanged.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorClient
{
    public readonly record struct HandshakeRequest(
        [property: JsonPropertyName("protocolVersion")] int ProtocolVersion,
        [property: JsonPropertyName("client")] string Client,
        [property: JsonPropertyName("version")] string Version,
        [property: JsonPropertyName("options")] HandshakeOptions Options);

    /// <summary>
    /// Nested in HandshakeRequest.Options; PixelKind is nullable, so a handshake may carry no pixel
    /// kind.
    /// </summary>
    public readonly record struct HandshakeOptions(
        [property: JsonPropertyName("viewportAndWindowFrameStrategy")] string ViewportAndWindowFrameStrategy,
        [property: JsonPropertyName("nonce")] string Nonce,
        [property: JsonPropertyName("pixelKind")] PixelKind? PixelKind);
}
