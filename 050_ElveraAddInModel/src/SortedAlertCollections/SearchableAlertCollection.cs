/*
 * Keeps multirange alerts in two collections, one ordered by tag start and one by tag end, so a
 * range query can cut each list at a position and intersect the two parts. Each insert and removal
 * goes to both collections under a lock on this instance. Indexing, counting and enumeration read
 * only the start-ordered list. Change events also come only from that list and are re-raised with
 * this object as sender.
 */
namespace Elvera.AddIn.Model.SortedAlertCollections
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Linq;

	using Elvera.AddIn.Interfaces;
	using Elvera.AddIn.Interfaces.MultiRangeAlerts;
	using Elvera.AddIn.Interfaces.SortedAlertCollections;
	using Elvera.Batteries;
	using Elvera.Logging;

	/// <summary>Represents the collection of alerts which can be search with ranges</summary>
	public class SearchableAlertCollection : ISearchableAlertCollection
	{
		private readonly IAlertCollection sortedByStart;
		
		/// <summary>
		/// Read only by FindByRange, to skip alerts that end before the queried start.
		/// </summary>
		private readonly IAlertCollection sortedByEnd;

		private readonly ILoggerEx log = Logging.GetLogger<SearchableAlertCollection>();

		public SearchableAlertCollection(
			IAlertCollection sortedByStartInput = null, IAlertCollection sortedByEndInput = null)
		{
			// Without injected collections, the alerts are ordered by their context's TagStart and
			// TagEnd.
			this.sortedByStart = sortedByStartInput ?? new AlertCollection(ma => ma.Context.TagStart);

			this.sortedByEnd = sortedByEndInput ?? new AlertCollection(ma => ma.Context.TagEnd);

			this.sortedByStart.CollectionChanged += (sender, args) =>
				{
					this.CollectionChanged?.Invoke(this, args);
				};
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public IMultirangeAlert this[int index]
		{
			get
			{
				lock (this)
				{
					return this.sortedByStart[index];
				}
			}

			set
			{
				lock (this)
				{
					// Replacing means removing and then inserting, so the new value takes its
					// sorted place, which may not be the given index.
					this.RemoveMultirangeAlert(this.sortedByStart[index]);
					this.InsertMultirangeAlert(value);
				}
			}
		}

		public int IndexOfMultirangeAlert(IMultirangeAlert ma)
		{
			lock (this)
			{
				return this.sortedByStart.IndexOfMultirangeAlert(ma);
			}
		}

		public IEnumerable<IMultirangeAlert> FindByRange(int start, int end)
		{
			lock (this)
			{
				// Takes the start-ordered alerts before IndexByPosition(end) and the end-ordered
				// alerts from IndexByPosition(start) on, and keeps the ones in both. ToList builds
				// the result while the lock is held.
				return this.sortedByStart.Take(this.sortedByStart.IndexByPosition(end))
					.Intersect(this.sortedByEnd.Skip(this.sortedByEnd.IndexByPosition(start))).ToList();
			}
		}

		public int IndexByPosition(int position)
		{
			lock (this)
			{
				return this.sortedByStart.IndexByPosition(position);
			}
		}

		public ObservableCollection<IMultirangeAlert> AsObservableCollection()
		{
			lock (this)
			{
				return this.sortedByStart.AsObservableCollection();
			}
		}

		public void InsertAlert(IAlert alert)
		{
			// Takes no lock of its own, so each multirange alert is inserted under a separate
			// lock.
			foreach (IMultirangeAlert ma in alert.GetAllMultirangeAlerts())
			{
				this.InsertMultirangeAlert(ma);
			}
		}

		public void RemoveAlert(IAlert alert)
		{
			foreach (IMultirangeAlert ma in alert.GetAllMultirangeAlerts())
			{
				this.RemoveMultirangeAlert(ma);
			}
		}

		public void InsertMultirangeAlert(IMultirangeAlert ma)
		{
			lock (this)
			{
				this.sortedByStart.InsertMultirangeAlert(ma);
				this.sortedByEnd.InsertMultirangeAlert(ma);
			}
		}

		public bool RemoveMultirangeAlert(IMultirangeAlert ma)
		{
			lock (this)
			{
				try
				{
					var resultStart = this.sortedByStart.RemoveMultirangeAlert(ma);

					var resultEnd = this.sortedByEnd.RemoveMultirangeAlert(ma);

					// True only if both collections removed the alert. If the first removal
					// throws, the second is never tried and false is returned.
					return resultStart && resultEnd;
				}
				catch (Exception e)
				{
					this.log.ErrorException($"Can't remove multirangeAlert '{ma}'", e);
				}

				return false;
			}
		}

		public bool CleanUpMultirangeAlerts(Predicate<IMultirangeAlert> checkToStay)
		{
			lock (this)
			{
				try
				{
					// ToList copies the matches first, so the collection is not changed while it
					// is being enumerated. A failed single removal is logged inside
					// RemoveMultirangeAlert and does not change the result.
					this.sortedByStart.Where(ma => !checkToStay(ma)).ToList().ForEach(
						ma => { this.RemoveMultirangeAlert(ma); });
				}
				catch (Exception e)
				{
					this.log.ErrorException("Can't remove multirangeAlerts by checkToStay", e);
					return false;
				}

				return true;
			}
		}

		public bool RemoveAll()
		{
			// Removes all elements because checkToStay always returns false
			return this.CleanUpMultirangeAlerts(ma => false);
		}

		public int Count()
		{
			lock (this)
			{
				return this.sortedByStart.Count();
			}
		}

		public IEnumerator<IMultirangeAlert> GetEnumerator()
		{
			lock (this)
			{
				// The lock covers only getting the enumerator, not the iteration that follows.
				return this.sortedByStart.GetEnumerator();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
