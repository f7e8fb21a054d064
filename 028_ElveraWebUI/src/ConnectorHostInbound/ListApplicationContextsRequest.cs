/*
 * Has no fields, so it serializes to an empty JSON object.
 */
namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct ListApplicationContextsRequest();
