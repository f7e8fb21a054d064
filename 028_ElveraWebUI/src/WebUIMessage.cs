/*
 * Bundles an id, an action name, a MessageType and an untyped JsonNode payload into one immutable
 * value.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI
{
    public readonly record struct WebUIMessage(
        string Id,
        string Action,
        MessageType Type,
        JsonNode Data
    );
}
