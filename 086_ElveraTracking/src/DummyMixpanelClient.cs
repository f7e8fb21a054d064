using System.Threading.Tasks;
using System.Collections.Generic;
using Elvera.Logging;
using IDataDictionary = System.Collections.Generic.IDictionary<string, object>;
using DataDictionary = System.Collections.Generic.Dictionary<string, object>;
using Elvera.Batteries;

namespace Elvera.Tracking
{
	/// <summary>
	/// No-op Mixpanel client.
	/// </summary>
	public class DummyMixpanelClient : IMixpanelClient
	{
		readonly object userIdGate = new object();
		string userId;
		public string MixpanelUserId
		{
			get { lock (userIdGate) { return userId; } }
			private set { lock (userIdGate) { userId = value; } }
		}

		

		/// <summary>
		/// Register replaces this dictionary rather than editing it, so a caller holding the old
		/// SuperProperties instance never sees it change.
		/// </summary>
		DataDictionary superProperties;
		public IDictionary<string, object> SuperProperties { get => superProperties; }

		public DummyMixpanelClient()
		{
			superProperties = new DataDictionary();
		}

		/// <summary>
		/// Always reports success without sending anything.
		/// </summary>
		public async Task<bool> Track(string eventName, IDataDictionary eventProperties = null)
		{
			return true;			
		}

		/// <summary>
		/// Register super properties.
		/// </summary>
		public void Register(IDataDictionary superProps)
		{
			// Later keys in superProps overwrite existing ones; a null superProps throws.
			var newProps = new DataDictionary(superProperties);
			foreach (var kv in superProps)
			{
				newProps[kv.Key] = kv.Value;
			}
			this.superProperties = newProps;
		}

		public async Task<bool> ProfileSetData(IDataDictionary properties)
		{
			return true;
		}

		/// <summary>
		/// Set user new id.
		/// </summary>
		public Task<bool> Alias(string newId)
		{
			// Goes through Track, so like every call here it only returns true.
			return Track("$create_alias", new DataDictionary { { "alias", newId } });
		}

		/// <summary>
		/// Change MixpanelUserId value, so for the subsequent track IDs will be treated as 
		/// `$identify`ed as a new user.
		/// </summary>
		public void Identify(string newId)
		{
			// Only stored; nothing in this client reads it.
			this.MixpanelUserId = newId;
		}

		public async Task<bool> Flush()
		{
			return true;
		}

		public void Dispose()
		{
		}
	}
}
