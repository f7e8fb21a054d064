using Elvera.Common.Batteries.Events;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Dummy
{
    /// <summary>
    /// The web view container's communicator until its binding sets the real one: it receives
    /// nothing and drops what is sent.
    /// </summary>
    public class DummyCommunicator : IWebToNetCommunicator
    {
        public event Event<string>? Receive
        {
            add { }
            remove { }
        }

        public void Send(string message)
        {
        }
    }
}
