using Elvera.Common.Batteries.Events;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding
{
    /// <summary>
    /// Joins the two ends of the onboarding page's channel: what the web view container sends
    /// (the page's messages) reaches the app's side, and what the app's side sends reaches the
    /// container, which posts it to the page.
    /// </summary>
    public class WebOnboardingCommunicator : IWebToNetCommunicator, INetToWebCommunicator
    {
        private event Event<string>? ToWeb;

        private event Event<string>? ToNet;

        event Event<string> IWebToNetCommunicator.Receive
        {
            add => ToWeb += value;
            remove => ToWeb -= value;
        }

        event Event<string> INetToWebCommunicator.Receive
        {
            add => ToNet += value;
            remove => ToNet -= value;
        }

        void IWebToNetCommunicator.Send(string message) => ToNet?.Invoke(message);

        void INetToWebCommunicator.Send(string message) => ToWeb?.Invoke(message);
    }
}
