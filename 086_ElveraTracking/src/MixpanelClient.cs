/*
 * Builds Mixpanel track and engage payloads and hands them to two IMixpanelApi sinks, which by
 * default are BufferedMixpanelApi instances for the track and engage endpoints. Track merges
 * registered super properties with event properties and adds the timestamp, token and current user
 * id. ProfileSetData wraps properties in a $set engage operation. Both return the sink's task,
 * which completes once the batch is handled, and turn exceptions into false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Elvera.Http;
using Elvera.Logging;
using IDataDictionary = System.Collections.Generic.IDictionary<string, object>;
using DataDictionary = System.Collections.Generic.Dictionary<string, object>;
using Elvera.Batteries;

namespace Elvera.Tracking
{
	/// <summary>
	/// Mixpanel API wrapper.
	/// </summary>
	public class MixpanelClient : IMixpanelClient
	{
		/// <summary>
		/// Guards userId so each payload reads a whole value set by the constructor or Identify.
		/// </summary>
		readonly object userIdGate = new object();
		string userId;
		public string MixpanelUserId
		{
			get { lock (userIdGate) { return userId; } }
			private set { lock (userIdGate) { userId = value; } }
		}

		readonly string apiToken;
		readonly IMixpanelApi trackApi;
		readonly IMixpanelApi engageApi;

		/// <summary>
		/// Register replaces this dictionary with a new copy instead of editing it, so a payload
		/// being built copies either the old set or the new set whole.
		/// </summary>
		DataDictionary superProperties;
		public IDictionary<string, object> SuperProperties { get => superProperties; }

		readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<MixpanelClient>();

		const int MixpanelApiBatchSize = 50;

		/// <summary>
		/// Instantiate.
		/// </summary>
		public MixpanelClient(string apiToken, string userId,
			IMixpanelApi overrideTrackApi = null,
			IMixpanelApi overrideEngageApi = null)
		{
			this.apiToken = apiToken;
			this.userId = userId;
			this.superProperties = new DataDictionary();

			// Without an override, each sink posts on TaskPoolScheduler.Default using its own
			// DefaultHttpClient.
			this.trackApi = overrideTrackApi ?? new BufferedMixpanelApi(
				new Uri("http://api.mixpanel.com/track/"), MixpanelApiBatchSize,
				new DefaultHttpClient(), TaskPoolScheduler.Default);

			this.engageApi = overrideEngageApi ?? new BufferedMixpanelApi(
				new Uri("http://api.mixpanel.com/engage/"), MixpanelApiBatchSize,
				new DefaultHttpClient(), TaskPoolScheduler.Default);
		}

		/// <summary>
		/// Track event by name and properties.
		/// </summary>
		public Task<bool> Track(string eventName, IDataDictionary eventProperties = null)
		{
			return this.Tracking(eventName, eventProperties ?? new DataDictionary());
		}

		/// <summary>
		/// Register super properties.
		/// </summary>
		public void Register(IDataDictionary superProps)
		{
			var newProps = new DataDictionary(superProperties);
			foreach (var kv in superProps)
			{
				newProps[kv.Key] = kv.Value;
			}
			this.superProperties = newProps;
		}

		async Task<bool> Tracking(string eventName, IDataDictionary eventProperties)
		{
			try
			{
				// Precedence from lowest to highest is super properties, then event properties,
				// then time, token and distinct_id. Example: super {plan: a} with event {plan: b}
				// gives plan b, and an event-supplied token is replaced by apiToken.
				var properties = new DataDictionary(superProperties);
				foreach (var kv in eventProperties)
				{
					properties[kv.Key] = kv.Value;
				}
				properties["time"] = DateTime.UtcNow.AsUnixTimestamp();
				properties["token"] = apiToken;
				properties["distinct_id"] = this.MixpanelUserId;

				return await trackApi.Send(new DataDictionary {
					{ "event", eventName },
					{ "properties", properties },
				});
			}
			catch (Exception ex)
			{
				log.DebugException("Couldn't do mixpanel.track", ex);
				return false;
			}
		}

		async Task<bool> Engage(string opName, object opData)
		{
			try
			{
				// The operation name becomes a key in the payload, for example $set mapped to the
				// properties.
				return await engageApi.Send(new DataDictionary {
									{ "$token", apiToken },
									{ "$distinct_id", MixpanelUserId },
									{ "$time", DateTime.UtcNow.AsUnixTimestamp() },
									{ opName, opData }});
			}
			catch (Exception ex)
			{
				log.DebugException("Couldn't do mixpanel.engage", ex);
				return false;
			}
		}

		/// <summary>
		/// Change information of this user in the Mixpanel database
		/// </summary>
		/// <param name="properties">
		/// Key-value pairs of properties that should be changed in Mixpanel for the current user
		/// </param>
		public Task<bool> ProfileSetData(IDataDictionary properties)
		{
			return Engage("$set", properties);
		}

		/// <summary>
		/// Set user new id.
		/// </summary>
		public Task<bool> Alias(string newId)
		{
			// The alias goes out as a tracked event, so it carries the super properties and the
			// current distinct_id.
			return Track("$create_alias", new DataDictionary { { "alias", newId } });
		}

		/// <summary>
		/// Change MixpanelUserId value, so for the subsequent track IDs will be treated as 
		/// `$identify`ed as a new user.
		/// </summary>
		public void Identify(string newId)
		{
			this.MixpanelUserId = newId;
		}

		public Task<bool> Flush()
		{
			log.Debug("Flushing mixpanel data...");

			// Returns true only if both sinks report true; a canceled or faulted wait returns
			// false. Those states are checked first because IsCompleted is also true for them.
			return Task.WhenAll(trackApi.Flush(), engageApi.Flush()).ContinueWith(x =>
			{
				if (x.IsCanceled)
				{
					log.Debug("Flush CANCELED (timed out?)");
					return false;
				}
				if (x.IsFaulted)
				{
					log.DebugException("Flush failed", x.Exception);
					return false;
				}
				else if (x.IsCompleted)
				{
					log.Debug("Flush OK");
					return x.Result.All(y => y);
				}
				log.Debug("Flush NOT completed.");

				return false;
			});
		}

		public void Dispose()
		{
			trackApi.Dispose();
			engageApi.Dispose();
		}

	}
}
