/*
 * Holds any JSON object as named nodes, and values may be null.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Elvera.WebUI.Capi;

public class AnyMessage: Dictionary<string, JsonNode?>
{
}
