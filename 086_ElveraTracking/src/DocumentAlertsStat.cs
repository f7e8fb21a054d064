/*
 * Tracks which alert ids have reached each stage of their lifecycle in a document, separately for
 * each alert type and for free and paid alerts. Each public event method checks the id's current
 * stages, then adds it to or removes it from the matching sets, so later stages depend on earlier
 * ones. For example, seeing, ignoring or accepting by card requires the id to be Visible first.
 * Counts are read through a memoizing cache, which derives Accepted and RemainingVisibleAlerts
 * from other counts. The public methods catch and log exceptions instead of throwing.
 */
using Elvera.AddIn.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Splat;

namespace Elvera.Tracking
{
	public class DocumentAlertsStat : IDocumentAlertsStat
	{
		/// <summary>
		/// Holds one set of alert ids per (AlertStatType, free) pair. The constructor creates every
		/// pair up front, so indexing finds a set for any enum value, and Tuple equality by value
		/// lets a newly created key match.
		/// </summary>
		readonly Dictionary<Tuple<AlertStatType, bool>, ConcurrentHashSet<string>> storage;
		readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<DocumentAlertsStat>();
		private readonly MemoizingMRUCache<Tuple<AlertStatType, bool>, int> memoize;

		public DocumentAlertsStat()
		{
			storage = new Dictionary<Tuple<AlertStatType, bool>, ConcurrentHashSet<string>>();
			foreach (AlertStatType statType in Enum.GetValues(typeof(AlertStatType)))
			{
				storage.Add(Tuple.Create(statType, false), new ConcurrentHashSet<string>());
				storage.Add(Tuple.Create(statType, true), new ConcurrentHashSet<string>());
			}
			// Cache capacity is two entries per enum value plus two.
			memoize = new MemoizingMRUCache<Tuple<AlertStatType, bool>, int>(GetMemoizeCount, maxSize: storage.Keys.Count + 2);
		}

		/// <summary>
		/// Acts as the cache loader for GetCount; the second argument is unused and errors yield 0.
		/// Example for RemainingVisibleAlerts: Visible 10, AcceptedCard 2, AcceptedManual 1,
		/// Ignored 3 and IgnoredAll 1 give 10 - (3 + 3 + 1) = 3, since Accepted is itself the card
		/// plus manual sum.
		/// </summary>
		private int GetMemoizeCount(Tuple<AlertStatType, bool> key, object i)
		{
			try
			{
				var statType = key.Item1;
				var free = key.Item2;
				if (statType == AlertStatType.Accepted)
					return this.GetCount(AlertStatType.AcceptedCard, free) + this.GetCount(AlertStatType.AcceptedManual, free);
				if (statType == AlertStatType.RemainingVisibleAlerts)
					return this.GetCount(AlertStatType.Visible, free) - (
						this.GetCount(AlertStatType.Accepted, free) +
						this.GetCount(AlertStatType.Ignored, free) +
						this.GetCount(AlertStatType.IgnoredAll, free)
					);
				return storage[key].Count;
			}
			catch (Exception ex)
			{
				log.ErrorException("GetCount exception", ex);
				return 0;
			}
		}

		public int GetCount(AlertStatType statType, bool free)
		{
			return memoize.Get(Tuple.Create(statType, free));
		}

		public int GetCountTotal(AlertStatType statType)
		{
			return this.GetCount(statType, free: true) + this.GetCount(statType, free: false);
		}

		public void AlertFound(string id, bool free)
		{
			try
			{
				this.AddOrUpdate(AlertStatType.Found, id, free);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertFound exception", ex);
			}
		}

		public void AlertVisible(string id, bool free)
		{
			try
			{
				// Visible implies Found, so both sets gain the id.
				this.AddOrUpdate(id, free, AlertStatType.Found, AlertStatType.Visible);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertVisible exception", ex);
			}
		}
		public void AlertInView(string id, bool free)
		{
			try
			{
				this.AddOrUpdate(id, free, AlertStatType.Found, AlertStatType.Visible, AlertStatType.InView);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertInView exception", ex);
			}
		}

		public void AlertSeen(string id, bool free)
		{
			try
			{
				// Seen is recorded only for ids already Visible in the same free or paid split.
				if (this.IfNotExists(AlertStatType.Visible, id, free))
					return;
				this.AddOrUpdate(AlertStatType.Seen, id, free);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertSeen exception", ex);
			}
		}

		public void AlertsAcceptedByCard(string id, bool free)
		{
			try
			{
				if (this.IfNotExists(AlertStatType.Visible, id, free))
					return;
				// Accepting also marks the id Seen and clears an earlier undo, so the id is not
				// counted as both accepted and undone.
				this.AddOrUpdate(id, free, AlertStatType.Seen, AlertStatType.AcceptedCard);
				this.Remove(AlertStatType.UndoneAccepted, id, free);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertsAcceptedByCard exception", ex);
			}
		}

		public void AlertsAcceptedByManual(string id, bool free)
		{
			try
			{
				// Only an id that is both Visible and Seen counts as a manual accept. Otherwise
				// the id is dropped from Visible, Found and Seen.
				if (this.IfExists(id, free, AlertStatType.Visible, AlertStatType.Seen))
				{
					this.AddOrUpdate(AlertStatType.AcceptedManual, id, free);
					this.Remove(AlertStatType.UndoneAccepted, id, free);
				}
				else
				{
					this.Remove(id, free, AlertStatType.Visible, AlertStatType.Found, AlertStatType.Seen);
				}
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertsAcceptedByManual exception", ex);
			}
		}

		public void AlertsIgnored(string id, bool free)
		{
			try
			{
				if (this.IfNotExists(AlertStatType.Visible, id, free))
					return;
				this.AddOrUpdate(id, free, AlertStatType.Seen, AlertStatType.Ignored);
				this.Remove(AlertStatType.UndoneIgnored, id, free);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertsIgnored exception", ex);
			}
		}

		public void AlertsIgnoredAll(string id, bool free)
		{
			try
			{
				if (this.IfNotExists(AlertStatType.Visible, id, free))
					return;
				this.AddOrUpdate(id, free, AlertStatType.Seen, AlertStatType.IgnoredAll);
				this.Remove(AlertStatType.UndoneIgnoredAll, id, free);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertsIgnoredAll exception", ex);
			}
		}

		public void AlertsUndoneAccepted(string id, bool free)
		{
			try
			{
				// Does nothing unless the id is in AcceptedCard or AcceptedManual. If it is, the
				// id moves to UndoneAccepted and leaves both accepted sets.
				if (this.IfNotExists(id, free, AlertStatType.AcceptedCard, AlertStatType.AcceptedManual))
					return;
				this.AddOrUpdate(AlertStatType.UndoneAccepted, id, free);
				this.Remove(id, free, AlertStatType.AcceptedCard, AlertStatType.AcceptedManual);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertsUndoneAccepted exception", ex);
			}
		}

		public void AlertsUndoneIgnored(string id, bool free)
		{
			try
			{
				if (this.IfNotExists(AlertStatType.Ignored, id, free))
					return;
				this.AddOrUpdate(AlertStatType.UndoneIgnored, id, free);
				this.Remove(AlertStatType.Ignored, id, free);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertsUndoneIgnored exception", ex);
			}
		}

		public void AlertsUndoneIgnoredAll(string id, bool free)
		{
			try
			{
				if (this.IfNotExists(AlertStatType.IgnoredAll, id, free))
					return;
				this.AddOrUpdate(AlertStatType.UndoneIgnoredAll, id, free);
				this.Remove(AlertStatType.IgnoredAll, id, free);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertsUndoneIgnoredAll exception", ex);
			}
		}

		public void AlertRemoveVisible(string id, bool free)
		{
			try
			{
				// An id already Seen stays Visible.
				if (this.IfExists(AlertStatType.Seen, id, free))
					return;
				this.Remove(AlertStatType.Visible, id, free);
			}
			catch (Exception ex)
			{
				log.ErrorException("AlertRemoveVisible exception", ex);
			}
		}

		/// <summary>
		/// Returns true only if the id is in every listed set; with no types listed it returns
		/// true.
		/// </summary>
		bool IfExists(string id, bool free, params AlertStatType[] statTypes)
		{
			return statTypes.All(x => IfExists(x, id, free));
		}

		bool IfExists(AlertStatType statType, string id, bool free)
		{
			var key = Tuple.Create(statType, free);
			byte val;
			return storage[key].TryGetValue(id, out val);

		}

		bool IfNotExists(AlertStatType statType, string id, bool free)
		{
			return !IfExists(statType, id, free);
		}

		/// <summary>
		/// Returns true only if the id is in none of the listed sets.
		/// </summary>
		bool IfNotExists(string id, bool free, params AlertStatType[] statTypes)
		{
			return statTypes.All(x => IfNotExists(x, id, free));
		}

		void AddOrUpdate(AlertStatType statType, string id, bool free)
		{
			var key = Tuple.Create(statType, free);
			// The byte values are placeholders. The add factory logs only when the id is new, so
			// adding it again changes nothing.
			storage[key]
				.AddOrUpdate(id,
							 (_) => { log.Trace("+{1} {0}", statType.AsString(free? AlertStatFilterType.Free : AlertStatFilterType.Paid), id); return (byte)0; },
							 (_, __) => (byte)0);
		}

		void AddOrUpdate(string id, bool free, params AlertStatType[] statTypes)
		{
			foreach (var statType in statTypes)
			{
				AddOrUpdate(statType, id, free);
			}
		}

		void Remove(AlertStatType statType, string id, bool free)
		{
			var key = Tuple.Create(statType, free);
			byte val;
			// Logs only when the id was actually present.
			if (storage[key].TryRemove(id, out val))
				log.Trace("-{1} {0}", statType.AsString(free ? AlertStatFilterType.Free : AlertStatFilterType.Paid), id);
		}

		void Remove(string id, bool free, params AlertStatType[] statTypes)
		{
			foreach (var statType in statTypes)
			{
				this.Remove(statType, id, free);
			}
		}
	}

}
