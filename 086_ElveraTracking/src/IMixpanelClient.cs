/*
 * Disposable client contract that tracks named events, registers super properties, sets profile
 * data, aliases or identifies the user id and flushes; only Register and Identify return void.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Elvera.Tracking
{
	public interface IMixpanelClient : IDisposable
	{
		string MixpanelUserId { get; }
		IDictionary<string, object> SuperProperties { get; }

		Task<bool> Track(string eventName, IDictionary<string, object> eventProperties = null);
		void Register(IDictionary<string, object> superProps);
		Task<bool> ProfileSetData(IDictionary<string, object> properties);
		Task<bool> Alias(string newId);
		void Identify(string newId);
		Task<bool> Flush();
	}
}
