/*
 * Contract for passing a message through a given JavaScriptCore message bridge.
 */
using Microsoft.Web.WebView2.Core;
#pragma warning disable 618

namespace Elvera.Desktop.WebView.Move.Transport.Message
{
  public interface IGOSJavaScriptCoreMessageBridgeProxy
  {
    void Bridge(GOSJavaScriptCoreMessageBridge bridge, object message);
  }
}
