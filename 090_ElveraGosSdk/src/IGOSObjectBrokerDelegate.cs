/*
 * Lets a broker look up the message handler for a named target.
 */
using Elvera.Desktop.WebView.Move.Broker;

namespace Elvera.Gos.Sdk
{
    public interface IGOSObjectBrokerDelegate
    {
        IGOSMessageHandler GetObjectForTarget(GOSObjectBroker broker, string target);
    }
}
