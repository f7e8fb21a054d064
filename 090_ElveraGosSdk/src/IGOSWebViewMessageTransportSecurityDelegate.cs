/*
 * Lets a message transport ask whether to accept a message from a given source.
 */
using Elvera.Desktop.WebView.Move.Transport.Message;

namespace Elvera.Gos.Sdk
{
    public interface IGOSWebViewMessageTransportSecurityDelegate
    {
        bool MessageTransportShouldAcceptMessage(GOSWebViewMessageTransport transport, string source);
    }
}
