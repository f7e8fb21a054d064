/*
 * Message channel with a string send and a string receive event.
 */
using Elvera.Common.Batteries.Events;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces
{
	public interface INetToWebCommunicator
	{
		event Event<string> Receive;
		void Send(string message);
	}
}
