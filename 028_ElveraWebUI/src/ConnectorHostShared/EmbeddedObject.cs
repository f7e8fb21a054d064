/*
 * Maps string keys to JSON nodes, so it can hold an arbitrary JSON object's fields.
 */
namespace Elvera.WebUI.ConnectorHostShared;

using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

public class EmbeddedObject: Dictionary<string, JsonNode> {}
