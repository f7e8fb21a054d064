/*
 * Members a message bridge exposes to script: print, post and send messages.
 */
namespace Elvera.Desktop.WebView.Move.Transport.Message
{
  public interface IGOSJavaScriptCoreMessageBridgeExport
  {
    void Print(string message);

    void PostMessage(object message);

    void SendMessage(object message);
  }
}
