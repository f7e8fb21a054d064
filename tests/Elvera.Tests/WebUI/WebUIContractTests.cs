using System.Text.Json;
using System.Text.Json.Nodes;
using Elvera.WebUI;
using Elvera.WebUI.ConnectorHostInbound;
using Elvera.WebUI.ConnectorHostOutbound;
using Elvera.WebUI.ConnectorHostShared;
using Xunit;

namespace Elvera.Tests.WebUI
{
    public class WebUIContractTests
    {
        private static readonly JsonSerializerOptions Options = WebUIJsonSerializerOptions.Options;

        private static WebUIMessage RoundTrip(WebUIMessage message) =>
            JsonSerializer.Deserialize<WebUIMessage>(JsonSerializer.Serialize(message, Options), Options);

        [Fact]
        public void Handshake_round_trips_in_the_wire_format()
        {
            var request = new HandshakeRequest(2, "windows", "1.0", "c-1",
                new HandshakeOptions("native", "n-1", null, "elvera://"));
            var sent = new WebUIMessage("1", "handshake", MessageType.Request, JsonSerializer.SerializeToNode(request, Options));

            var wire = JsonNode.Parse(JsonSerializer.Serialize(sent, Options))!;
            Assert.Equal("request", (string)wire["type"]!);
            Assert.Equal("handshake", (string)wire["action"]!);
            Assert.Equal("n-1", (string)wire["data"]!["options"]!["nonce"]!);

            var received = RoundTrip(sent);
            Assert.Equal(MessageType.Request, received.Type);
            var back = received.Data.Deserialize<HandshakeRequest>(Options);
            Assert.Equal(request.Options, back.Options);
            Assert.Equal("c-1", back.ContainerId);

            var reply = new WebUIMessage("1", "handshake", MessageType.Response, JsonSerializer.SerializeToNode(
                new WebUIResultData(Status.Success, JsonSerializer.SerializeToNode(new HandshakeResponse(2, "page", "3.1", back.Options), Options)), Options));
            var replyWire = JsonNode.Parse(JsonSerializer.Serialize(reply, Options))!;
            Assert.Equal("response", (string)replyWire["type"]!);
            Assert.Equal("success", (string)replyWire["data"]!["status"]!);
            var result = RoundTrip(reply).Data.Deserialize<WebUIResultData>(Options);
            Assert.Equal(Status.Success, result.Status);
            Assert.Equal("3.1", result.Data.Deserialize<HandshakeResponse>(Options).Version);
        }

        [Fact]
        public void Document_text_request_and_response_carry_attribute_wire_names()
        {
            var request = new WebUIMessage("2", "getDocumentText", MessageType.Request,
                JsonSerializer.SerializeToNode(new GetDocumentTextRequest("doc-1"), Options));
            Assert.Equal("doc-1", (string)JsonNode.Parse(JsonSerializer.Serialize(request, Options))!["data"]!["documentID"]!);
            Assert.Equal("doc-1", RoundTrip(request).Data.Deserialize<GetDocumentTextRequest>(Options).DocumentId);

            var heading = new Attributes(null, null, null, null, null, null, ListAttribute.Bullet, null, HeadingAttribute.H2, true, null, null);
            var response = new GetDocumentTextResponse("doc-1", 4, new DocumentText(new[]
            {
                new InsertOperation(JsonValue.Create("Title\n"), heading),
            }));
            var wire = JsonNode.Parse(JsonSerializer.Serialize(response, Options))!;
            var attributes = wire["document"]!["ops"]![0]!["attributes"]!;
            Assert.Equal("h2", (string)attributes["heading"]!);
            Assert.Equal("bullet", (string)attributes["list"]!);
            Assert.True((bool)attributes["code-block"]!);

            var back = JsonSerializer.Deserialize<GetDocumentTextResponse>(wire.ToJsonString(), Options);
            Assert.Equal(4, back.Revision);
            var op = back.Document.Ops[0];
            Assert.Equal("Title\n", (string)op.Insert);
            Assert.Equal(HeadingAttribute.H2, op.Attributes.Value.Heading);
            Assert.Equal(ListAttribute.Bullet, op.Attributes.Value.List);

            // A wire name that the enum does not carry is refused rather than read as a default.
            Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<HeadingAttribute>("\"h9\"", Options));
        }
    }
}
