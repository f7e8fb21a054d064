/*
 * Declares one asynchronous call that returns an access-token response for a request.
 */
namespace Elvera.WebUI.ConnectorHostInboundAuthentication;

public interface IConnectorHostInboundAuthentication
{
    System.Threading.Tasks.Task<GetAccessTokenResponse> GetAccessToken(GetAccessTokenRequest request);
}
