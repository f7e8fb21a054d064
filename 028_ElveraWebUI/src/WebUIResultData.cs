/*
 * Pairs a Status with an untyped JsonNode payload as one immutable value.
 */
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Elvera.WebUI
{
    public readonly record struct WebUIResultData(
        Status Status,
        JsonNode Data
    );
}
