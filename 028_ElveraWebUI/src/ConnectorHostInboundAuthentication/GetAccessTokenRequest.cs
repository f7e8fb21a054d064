/*
 * Record struct with no members, so its type alone makes up the request.
 */
namespace Elvera.WebUI.ConnectorHostInboundAuthentication;

public readonly record struct GetAccessTokenRequest();
