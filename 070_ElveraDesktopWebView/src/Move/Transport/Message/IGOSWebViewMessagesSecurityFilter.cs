/*
 * Decides whether a raw message arriving on a transport should be accepted.
 */
namespace Elvera.Desktop.WebView.Move.Transport.Message
{
  public interface IGOSWebViewMessagesSecurityFilter
  {
    bool ShouldAcceptMessage(GOSWebViewMessageTransport transport, string message);
  }
}
