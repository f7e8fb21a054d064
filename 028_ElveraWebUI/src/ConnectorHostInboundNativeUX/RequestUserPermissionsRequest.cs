/*
 * Carries one requested permission value, serialized under the JSON key permission.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundNativeUX;

public readonly record struct RequestUserPermissionsRequest(
    [property: JsonPropertyName("permission")]
    UserPermissions Permission
);
