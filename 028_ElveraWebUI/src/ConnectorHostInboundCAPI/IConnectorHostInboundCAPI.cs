/*
 * Declares inbound calls that send CAPI messages and that report a CAPI web socket's opening,
 * closing, incoming messages and errors; each call returns a result-less Task.
 */
namespace Elvera.WebUI.ConnectorHostInboundCAPI;

public interface IConnectorHostInboundCAPI
{
    System.Threading.Tasks.Task SendCapiMessage(SendCAPIMessageRequest request);
    System.Threading.Tasks.Task CapiWebSocketOpened(CAPIWebSocketOpenedRequest request);
    System.Threading.Tasks.Task CapiWebSocketClosed(CAPIWebSocketClosedRequest request);
    System.Threading.Tasks.Task CapiWebSocketMessage(CAPIWebSocketMessageRequest request);
    System.Threading.Tasks.Task CapiWebSocketError(CAPIWebSocketErrorRequest request);
}
