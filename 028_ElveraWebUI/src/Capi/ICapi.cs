/*
 * Declares one asynchronous operation that sends a capi message request.
 */
using System.Threading.Tasks;

namespace Elvera.WebUI.Capi;

public interface ICapi
{
    Task SendCapiMessage(SendCapiMessageRequest request);
}
