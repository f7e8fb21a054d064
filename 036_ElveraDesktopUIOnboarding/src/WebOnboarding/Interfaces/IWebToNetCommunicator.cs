/*
 * Same string send and receive shape as the net-to-web channel.
 */
using Elvera.Common.Batteries.Events;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces
{
	public interface IWebToNetCommunicator
	{
		event Event<string> Receive;
		void Send(string message);
	}
}
