using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Elvera.Domain.Models.Transforms;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Reads and writes a QuillDelta as the page sends it, {"ops":[{"insert":"text"},
    /// {"retain":n},{"delete":n}]}. The domain's operations hold text: an insert its text, a
    /// retain or delete read from the page none (null), as the request's range says where the
    /// delta applies; one written out counts its text's length.
    /// </summary>
    internal class GOSQuillDeltaJsonConverter : JsonConverter<QuillDelta>
    {
        public override QuillDelta Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var ops = JsonNode.Parse(ref reader)?["ops"] as JsonArray
                      ?? throw new JsonException("A delta is an object with an \"ops\" array");
            var delta = new QuillDelta();
            foreach (var op in ops)
            {
                if (op?["insert"] is JsonValue insert && insert.TryGetValue<string>(out var text))
                {
                    delta.Operations.Add(new QuillOperation(QuillOperationType.Insert, text));
                }
                else if (op?["retain"] != null)
                {
                    delta.Operations.Add(new QuillOperation(QuillOperationType.Retain, null));
                }
                else if (op?["delete"] != null)
                {
                    delta.Operations.Add(new QuillOperation(QuillOperationType.Delete, null));
                }
                else
                {
                    throw new JsonException($"Unsupported delta operation {op?.ToJsonString()}");
                }
            }

            return delta;
        }

        public override void Write(Utf8JsonWriter writer, QuillDelta value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            writer.WriteStartArray("ops");
            foreach (var operation in value.Operations)
            {
                writer.WriteStartObject();
                switch (operation.Type)
                {
                    case QuillOperationType.Insert:
                        writer.WriteString("insert", operation.Text);
                        break;
                    case QuillOperationType.Retain:
                        writer.WriteNumber("retain", operation.Text?.Length ?? 0);
                        break;
                    default:
                        writer.WriteNumber("delete", operation.Text?.Length ?? 0);
                        break;
                }

                writer.WriteEndObject();
            }

            writer.WriteEndArray();
            writer.WriteEndObject();
        }
    }
}
