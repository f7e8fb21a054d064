/*
 * Declares asynchronous callbacks for capi connection, disconnection, incoming messages, alert
 * removal and text revision events, each taking its own request record.
 */
using System.Threading.Tasks;

namespace Elvera.WebUI.CapiClient;

public interface ICapiClient
{
    Task CapiConnected(CapiConnectedRequest request);
    
    Task CapiDisconnected(CapiDisconnectedRequest request);
    
    Task CapiMessageReceived(CapiMessageReceivedRequest request);
    
    Task CapiAlertRemoved(CapiAlertRemovedRequest request);
    
    Task CapiTextRevision(CapiTextRevisionRequest request);
}
