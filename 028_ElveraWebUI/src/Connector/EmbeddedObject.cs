/*
 * Gives a map from string keys to JSON nodes its own type, with no added members.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Elvera.WebUI.Connector;

public class EmbeddedObject : Dictionary<string, JsonNode>;
