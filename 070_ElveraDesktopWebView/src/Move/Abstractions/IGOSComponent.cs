/*
 * A component that exposes its GOS message handler when asked.
 */
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Abstractions
{
  public interface IGOSComponent
  {
    IGOSMessageHandler GetMessageHandler();
  }
}
