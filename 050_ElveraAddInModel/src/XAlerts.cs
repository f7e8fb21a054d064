/*
 * Tracks a document's alerts in two collections: allAlerts holds every accepted alert, and Alerts
 * holds the subset that passes the current type filter. alertByAlertId indexes parent alerts by
 * id, and AlertCounter is adjusted on each add, ignore, mute and delete. Ignore, Mute and
 * AddToDictionary act at once on counts and visibility, but store their final step in
 * commitLastAction. That step runs when the next such action starts, when a non-null focus is set,
 * or when an alert in the pending action is deleted; the undo methods drop it instead. Focus
 * changes go through SetFocusedAlert, which publishes to both focus properties, and most mutating
 * methods lock the instance.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.SortedAlertCollections;
using Elvera.AddIn.Model.SortedAlertCollections;
using Elvera.AddIn.Model.Units;
using Elvera.Api;
using Elvera.Api.Data;
using Elvera.Batteries;
using Elvera.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;

namespace Elvera.AddIn.Model
{
	[Serializable]
	public class XAlerts : IDocCheckerAlerts, IDocCheckerFocusingAlerts, IAlerts, IDisposable
	{
		#region Log

		private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<XAlerts>();

		#endregion Log

		#region Fields

		/// <summary>
		/// Texts committed by AddToDictionary; static, so shared by every XAlerts instance, and Add
		/// refuses unknown-word alerts whose text is already here.
		/// </summary>
		private static readonly ConcurrentBag<string> Dictionary = new ConcurrentBag<string>();
        /// <summary>
        /// Holds everything Add accepts except alerts held back as dictionary candidates,
        /// regardless of the filter; Alerts is the filtered view of it.
        /// </summary>
        private readonly IAlertCollection allAlerts;
		/// <summary>
		/// Unknown-word alerts sharing addToDictionaryCandidate's text, kept ignored while the add
		/// is pending; deleted on commit, restored on undo.
		/// </summary>
		private readonly List<XAlert> addToDictionaryCandidates = new List<XAlert>();
		/// <summary>
		/// Includes candidates that Add holds back, so updates and removals by id still find them.
		/// </summary>
		private readonly Dictionary<string, XAlert> alertByAlertId = new Dictionary<string, XAlert>();

		/// <summary>
		/// Repeats are not suppressed here; SetFocusedAlert drops a selection whose alert and
		/// sub-alert match the last one by reference.
		/// </summary>
		private readonly ObservableProperty<AlertSelection> focusedAlert =
			new ObservableProperty<AlertSelection>(distinctUntilChanged: false);
		private readonly ObservableProperty<IAlert> updatedAlert =
			new ObservableProperty<IAlert>(distinctUntilChanged: true);
		private readonly ObservableProperty<AlertSelection> focusedVisibleAlert = 
			new ObservableProperty<AlertSelection>(distinctUntilChanged: false);
		/// <summary>
		/// Alert whose text is waiting to be added to Dictionary; null when no add is pending.
		/// </summary>
		private XAlert addToDictionaryCandidate;
		/// <summary>
		/// Alert from the latest Ignore; its commit deletes it only if it is still ignored.
		/// </summary>
		private XAlert lastIgnored;
		/// <summary>
		/// Final step of the latest Ignore, Mute or AddToDictionary; run at most once by
		/// CommitLastAction, or dropped by UnMute and UndoIgnore.
		/// </summary>
		private Action commitLastAction;
		private AlertSelection lastFocused;

		#endregion Fields

		#region Public Properties

		public IAlertCounter AlertCounter { get; private set; }
		public ISearchableAlertCollection Alerts { get; }

		/// <summary>
		/// Collapses sub-alerts to distinct parents, skips plagiarism alerts, and counts per lens
		/// name, calling Inc on repeats. Example: three parents, two in lens A and one in B, give
		/// two groups. Any exception yields an empty sequence.
		/// </summary>
		public IEnumerable<IGroupedLensAlerts> GroupedLensAlerts
		{
			get
			{
				try
				{
					return allAlerts
						.Select(a => a.ParentAlert)
						.Distinct()
						.Where(a => !a.IsPlagiarism)
						.Select(a => a.ToLensAlert())
						.Aggregate(new Dictionary<string, GroupedLensAlerts>(), (acc, x) =>
						{
							if (acc.ContainsKey(x.LensName))
							{
								acc[x.LensName].Inc(x.IsFree);
							}
							else
							{
								acc.Add(x.LensName, new GroupedLensAlerts(x.LensName, x.IsFree));
							}

							return acc;
						})
						.Values;
				}
				catch
				{
					return Enumerable.Empty<IGroupedLensAlerts>();
				}
			}
		}

		/// <summary>
		/// Counts distinct advanced parents per Category, keyed by the first member's
		/// CategoryHuman; if two categories share a CategoryHuman, ToDictionary throws and an empty
		/// dictionary is returned.
		/// </summary>
		private IDictionary<string, int> GroupedCategoriesAdvancedIssuesCounts
		{
			get
			{
				try
				{
					return allAlerts
						.Select(a => a.ParentAlert)
						.Distinct()
						.Where(a => a.IsAdvanced)
						.GroupBy(a => a.Category, a => a, (key, g) => (g.First().CategoryHuman, g.Count()))
						.ToDictionary(t => t.CategoryHuman, t => t.Item2);
				}
				catch
				{
					return new Dictionary<string, int>();
				}
			}
		}

		public IObservableProperty<AlertSelection> FocusedAlert => focusedAlert;

		public IObservableProperty<IAlert> UpdatedAlert => updatedAlert;

		public IObservableProperty<AlertSelection> FocusedVisibleAlert => focusedVisibleAlert;

		public void FocusVisibleAlert(AlertSelection alert) => focusedVisibleAlert.Set(alert);

		public void FocusAlert(AlertSelection alert) => SetFocusedAlert(alert);

		/// <summary>
		/// Skips when both alert and sub-alert equal the previous selection by reference, two nulls
		/// counting as equal. A non-null selection first commits any pending action, so moving
		/// focus finalises an ignore, mute or dictionary add; null only clears focus.
		/// </summary>
		internal void SetFocusedAlert(AlertSelection selection)
		{
			using (DebugThreadUsageTracker.Measure())
			{
				if (ReferenceEquals(selection?.Alert, lastFocused?.Alert)) 
				{
					if (ReferenceEquals(selection?.SubAlert, lastFocused?.SubAlert))
					{
						return;
					}
				}

				lastFocused = selection;
				if (selection != null)
				{
					CommitLastAction();
				}
				focusedAlert.Set(selection);
				FocusVisibleAlert(selection);
			}
		}

		#endregion Public Properties

		public XAlerts(IUserTypeSpecificCheckingSettings userTypeSpecificCheckingSettings)
		{
			allAlerts = new AlertCollection();
			Alerts = new SearchableAlertCollection();
			AlertCounter = new AlertCounter(userTypeSpecificCheckingSettings);
		}

		#region Public Methods

		/// <summary>
		/// Emits both summaries once on subscription, then after changes to allAlerts, at most once
		/// per second; each emission recomputes them from scratch.
		/// </summary>
		public IObservable<(IEnumerable<IGroupedLensAlerts>, IDictionary<string, int>)> GroupedAllAlertsObservable => 
			Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
				h => allAlerts.CollectionChanged += h,
				h => allAlerts.CollectionChanged -= h)
				.Sample(TimeSpan.FromSeconds(1))
				.Select(_ => (GroupedLensAlerts, GroupedCategoriesAdvancedIssuesCounts))
				.StartWith(new []{ (GroupedLensAlerts, GroupedCategoriesAdvancedIssuesCounts)});

		/// <summary>
		/// Also true when Alerts is empty, since All holds for an empty sequence.
		/// </summary>
		public bool IsAllFilteredAlertsIgnored() => Alerts.All(a => a.ParentAlert.IsIgnored);

		public bool IsLastAlertFixed() => IsAllFilteredAlertsIgnored() && Alerts.Count() == 1;

		#endregion

		/// <summary>
		/// Invoked before a new deferred action or non-null focus, so only one action is ever
		/// pending.
		/// </summary>
		public void CommitLastAction()
		{	
			lock (this)
			{
				if (commitLastAction != null)
				{
					commitLastAction();
					commitLastAction = null;
				}
			}
		}

		/// <summary>
		/// Accepts only alerts not owned by an XAlerts yet (m.Alerts null). An unknown word
		/// matching the pending dictionary candidate is indexed and marked ignored, but kept out of
		/// both collections and the counter, so the commit deletes it with the group.
		/// </summary>
		public void Add(XAlert m)
		{
			lock (this)
			{
				if (m.Alerts == null && (!m.IsUnknownWord || !Dictionary.Contains(m.Context.Text)))
				{
					m.Alerts = this;
					alertByAlertId[m.AlertId] = m;
					if (m.IsUnknownWord && addToDictionaryCandidate != null && m.Context.Text == addToDictionaryCandidate.Context.Text)
					{
						addToDictionaryCandidates.Add(m);
						m.IsIgnored = true;
						return;
					}

					// Before SetFilter supplies settings, FilterByType is false, so nothing
					// becomes visible.
					allAlerts.InsertAlert(m);
					if (FilterByType(m))
					{
						Alerts.InsertAlert(m);
					}

					AlertCounter.IncreaseByAlert(m);
				}
			}
		}

		/// <summary>
		/// The counter and the category are muted now; the alert's own Mute(true) and its removal
		/// from Alerts wait in commitLastAction, so UnMute can still revert it.
		/// </summary>
		public void Mute(XAlert alertToMute)
		{
			Muting(true, alertToMute);

			commitLastAction = () =>
			{
				alertToMute.IsIgnored = false;
				alertToMute.IsMuting = false;
				alertToMute.Mute(true);
				Alerts.RemoveAlert(alertToMute);
			};

			if (ReferenceEquals(alertToMute, FocusedAlert.Value?.Alert))
			{
				SetFocusedAlert(null);
			}
		}

		/// <summary>
		/// Refocuses the alert with subAlert only if it is still in allAlerts.
		/// </summary>
		public void UnMute(XAlert alertToMute, ISubAlert subAlert)
		{
			Muting(false, alertToMute);
			commitLastAction = null;
			SetFocusedAlert(allAlerts.Contains(alertToMute) ? new AlertSelection(alertToMute, subAlert) : null);
		}

		/// <summary>
		/// Muting scans only visible alerts; unmuting scans allAlerts so hidden ones can come back.
		/// exceptAlert is skipped because Muting handles it, and each alert's count is removed and
		/// re-added around Mute so AlertCounter sees the new state.
		/// </summary>
		public void MutingCategory(bool mute, string muteCategory, IAlert exceptAlert = null)
		{
			(mute ? (IAlertCollection)Alerts : allAlerts)
				.Select(multirange => multirange.ParentAlert)
				.Where(alert => alert?.CardLayoutMuteCategory == muteCategory)
				.Where(Pred.NotEq(exceptAlert))
				.ToList()
				.ForEach(alert =>
				{
					AlertCounter.DecreaseByAlert(alert);
					alert.Mute(mute);
					AlertCounter.IncreaseByAlert(alert);
					if (mute)
					{
						Alerts.RemoveAlert(alert);
					}
					else if (FilterByType(alert))
					{
						Alerts.InsertAlert(alert);
					}
				});
		}

		/// <summary>
		/// Flips IsMuting and IsIgnored, then moves the alert's count between its unmuted and muted
		/// states. Either branch leaves the alert unmuted, so the real mute happens on commit. The
		/// same change is then applied to the alert's CardLayoutMuteCategory through Iter.
		/// </summary>
		private void Muting(bool mute, XAlert alertToMute)
		{
			var muteCategory = alertToMute.CardLayoutMuteCategory;
			lock (this)
			{
				alertToMute.IsMuting = mute;
				alertToMute.IsIgnored = mute;
				if (mute)
				{
					AlertCounter.DecreaseByAlert(alertToMute);
					alertToMute.Mute(true);
					AlertCounter.IncreaseByAlert(alertToMute);
					alertToMute.Mute(false);
				}
				else
				{
					alertToMute.Mute(true);
					AlertCounter.DecreaseByAlert(alertToMute);
					alertToMute.Mute(false);
					AlertCounter.IncreaseByAlert(alertToMute);
				}
				muteCategory.Iter(category => MutingCategory(mute, category, alertToMute));
			}
		}

		private bool FilterByType(IMultirangeAlert alert) =>
			checkingSettings != null && checkingSettings.IsFilterEnabledByAlert(alert.ParentAlert);

        private ICheckingSettings checkingSettings;

        /// <summary>
        /// Settings are stored and passed to the counter before the lock. Visible alerts that fail
        /// the new filter are pruned, and passing alerts from allAlerts are inserted; allAlerts
        /// itself is not changed.
        /// </summary>
        public void SetFilter(ICheckingSettings newSettings)
		{
            checkingSettings = newSettings;
            AlertCounter.SetSettings(checkingSettings);

            lock (this)
			{
				// Only apply new filter on the visible collection.
				Alerts.CleanUpMultirangeAlerts(FilterByType);
				// Check if the allAlerts list contains any hidden alert that should be visible.
				foreach (var alert in allAlerts)
				{
					if (FilterByType(alert) && !Alerts.Contains(alert))
					{
						Alerts.InsertMultirangeAlert(alert);
					}
				}
			}
		}

		/// <summary>
		/// Unknown ids are only logged.
		/// </summary>
		public void UpdateAlert(AlertChanges alertChanges)
		{
			if (alertByAlertId.TryGetValue(alertChanges.id, out var alert))
			{
				alert.Update(alertChanges);
				updatedAlert.Set(alert);
				return;
			}

			log.Debug("Failed to update alert #" + alertChanges.id + " with changes. NOT FOUND");
		}

		/// <summary>
		/// Re-indexes the merged XAlert under the new id, removing the old entry only if it still
		/// maps to this object. Returns default, all three lists null, when originalAlert is not an
		/// XAlert.
		/// </summary>
		public (IList<IMultirangeAlert> deletedMistakes, IList<IMultirangeAlert> addedMistakes, IList<IMultirangeAlert> updatedMistakes) UpdateAlert(IAlert originalAlert, IAlert updateAlert)
		{
			if (!(originalAlert is XAlert alert))
				return default;
			if (ReferenceEquals(alertByAlertId[originalAlert.AlertId], originalAlert)){
				alertByAlertId.Remove(originalAlert.AlertId);
			}
            var res = alert.Merge(updateAlert);
			alertByAlertId[updateAlert.AlertId] = alert;
			updatedAlert.Set(originalAlert);
			return res;
		}

		/// <summary>
		/// Only alerts still owned (Alerts non-null) are detached. Commit closures pass
		/// checkForLastAction false so the pending closure is not run again from inside itself.
		/// Ignored alerts were already subtracted from the counter, so only unignored ones decrease
		/// it here.
		/// </summary>
		private void Delete(XAlert m, bool checkForLastAction)
		{
            if (m == null)
                return;
			lock (this)
			{
				if (m.Alerts != null)
				{
					if (checkForLastAction && ( ReferenceEquals(m, lastIgnored) || ReferenceEquals(m, addToDictionaryCandidate) || m.IsMuting))
					{
						CommitLastAction();
					}

					// There was no unit for alert when it's deleted
					DeleteFromUnits(m);

					log.Debug("Delete alert #{0}", m.AlertId);
					m.Alerts = null;
					m.IsDeleted = true;
					alertByAlertId.Remove(m.AlertId);

					// An alert without sub-alerts is removed as its own single range.
					var subAlerts = m.SubAlerts.Any() ? m.SubAlerts.Cast<IMultirangeAlert>() : new List<IMultirangeAlert>(){ m };
					foreach (var subAlert in subAlerts)
					{
						allAlerts.RemoveMultirangeAlert(subAlert);
						Alerts.RemoveMultirangeAlert(subAlert);
					}

					if (! m.IsIgnored)
					{
						AlertCounter.DecreaseByAlert(m);
					}

					AlertCounter.DecreaseWithMutedCategoryByAlert(m);
				}

				// Runs even for alerts already detached, so focus never stays on a deleted alert.
				if (ReferenceEquals(m, FocusedAlert.Value?.Alert))
				{
					SetFocusedAlert(null);
				}
			}
		}

		/// <summary>
		/// Ranges that have no unit are skipped.
		/// </summary>
		private static void DeleteFromUnits(XAlert m)
		{
			m.GetAllMultirangeAlerts()
				.ToList()
				.ForEach(ma => XAlert.GetAlertRangeUnit(ma)?.Units.DeleteMultirangeAlert(ma));
		}

		public void Delete(XAlert m) => Delete(m, checkForLastAction: true);

		/// <summary>
		/// For a parent with sub-alerts, removes only this range and deletes the parent once none
		/// of its sub-alerts remain in allAlerts. Example: a parent with two sub-alerts keeps its
		/// first sub-alert after the first call, and the second call deletes it. A parent without
		/// sub-alerts is deleted at once.
		/// </summary>
		public void DeleteMultirangeAlert(IMultirangeAlert ma)
		{
            if (ma == null)
                return;

			lock (this)
			{
				var parent = ma.ParentAlert;
                if (parent.SubAlerts.Any())
                {
                    if (ReferenceEquals(ma, FocusedAlert.Value?.SubAlert))
                    {
                        SetFocusedAlert(null);
                    }

                    DetachMultirangeAlert(ma);
			        if (parent.SubAlerts.All(sa => allAlerts.IndexOfMultirangeAlert(sa) < 0))
			        {
			        	Delete(parent as XAlert, checkForLastAction: true);
			        }
                }
                else
                {
                    Delete(parent as XAlert, checkForLastAction: true);
                }
			}
		}

		/// <summary>
		/// The parent stays indexed and counted.
		/// </summary>
		public void DetachMultirangeAlert(IMultirangeAlert multirangeAlert)
		{
			if (multirangeAlert == null)
			{
				return;
			}

			allAlerts.RemoveMultirangeAlert(multirangeAlert);
			Alerts.RemoveMultirangeAlert(multirangeAlert);
		}

		/// <summary>
		/// Leaves the id index and counter unchanged.
		/// </summary>
		public void AddMultirangeAlert(IMultirangeAlert multirangeAlert)
		{
			if (multirangeAlert == null)
			{
				return;
			}

			allAlerts.InsertMultirangeAlert(multirangeAlert);
			if (FilterByType(multirangeAlert.ParentAlert))
			{
				Alerts.InsertMultirangeAlert(multirangeAlert);
			}

        }

		/// <summary>
		/// Restores the count and drops the pending deletion; refocuses only if the alert, or the
		/// given sub-alert, is still in allAlerts.
		/// </summary>
		public void UndoIgnore(XAlert m, ISubAlert subAlert = null)
		{
			lock (this)
			{
				UndoIgnoreAlert(m);
				lastIgnored = null;
				commitLastAction = null;
				var mr = subAlert as IMultirangeAlert ?? m;
				SetFocusedAlert(allAlerts.Contains(mr) ? new AlertSelection(m, subAlert) : null);
			}
		}

		/// <summary>
		/// The IsIgnored check means the counter is restored at most once.
		/// </summary>
		private void UndoIgnoreAlert(XAlert alert)
		{
			if (alert.IsIgnored)
			{
				AlertCounter.IncreaseByAlert(alert);
				alert.IsIgnored = false;
			}
		}

		/// <summary>
		/// Commits any earlier pending action first, then ignores and uncounts the alert at once;
		/// deletion waits in commitLastAction so UndoIgnore can revert it.
		/// </summary>
		public void Ignore(XAlert alert)
		{
			lock (this)
			{
				CommitLastAction();
				IgnoreAlert(alert);
				lastIgnored = alert;
				commitLastAction = () =>
				{
					try
					{
						if (lastIgnored != null && lastIgnored.IsIgnored)
						{
							Delete(lastIgnored, checkForLastAction: false);
						}
						lastIgnored = null;
					}
					catch (Exception ex)
					{
						log.ErrorException("Error on committing Ignore.", ex);
						throw;
					}
				};

				if (ReferenceEquals(alert, FocusedAlert.Value?.Alert))
				{
					SetFocusedAlert(null);
				}
			}
		}

		private void IgnoreAlert(XAlert alert)
		{
			if (!alert.IsIgnored)
			{
				alert.IsIgnored = true;
				AlertCounter.DecreaseByAlert(alert);
			}
		}

		/// <summary>
		/// Records the replacement text and the character to its right, publishes the update, then
		/// routes through Ignore, so removal waits for the next commit.
		/// </summary>
		private void CompleteAlert(XAlert alert)
		{
			alert.CompleteAlert();
            alert.Context.UpdateText(XAlertTag.GetReplacementRangeTextSafe(alert));
            alert.Context.RightCharAfterChange = XUnitsSync.GetRightCharFromRange(XAlertTag.GetReplacementRange(alert));
            updatedAlert.Set(alert);
            Ignore(alert);
			if (ReferenceEquals(alert, FocusedAlert.Value?.Alert))
			{
				SetFocusedAlert(null);
			}
		}

		/// <summary>
		/// Ignores every unknown-word alert in allAlerts with the same text, and removes all but
		/// the given alert from allAlerts. On commit, the text goes into Dictionary, onCommit runs,
		/// and the whole group is deleted.
		/// </summary>
		public void AddToDictionary(XAlert alert, Action<XAlert> onCommit)
		{
			lock (this)
			{
				CommitLastAction();
				addToDictionaryCandidate = alert;
				commitLastAction = () =>
				{
					try
					{
						if (addToDictionaryCandidate != null)
						{
							Dictionary.Add(addToDictionaryCandidate.Context.Text);
							onCommit?.Invoke(addToDictionaryCandidate);
							addToDictionaryCandidate = null;
							addToDictionaryCandidates.ForEach(a => Delete(a, checkForLastAction: false));
							addToDictionaryCandidates.Clear();
						}
					}
					catch (Exception ex)
					{
						log.ErrorException("Error on committing AddToDictionary.", ex);
						throw;
					}
				};
				lock (allAlerts)
				{
					addToDictionaryCandidates.AddRange(
						allAlerts.Where(a => a is XAlert m && m.IsUnknownWord && m.Context.Text == addToDictionaryCandidate.Context.Text).Cast<XAlert>()
					);
				}
				addToDictionaryCandidates.ForEach(a =>
				{
					IgnoreAlert(a);
					if (! ReferenceEquals(a, alert))
					{
						allAlerts.RemoveMultirangeAlert(a);
					}
				});

				if (ReferenceEquals(alert, FocusedAlert.Value?.Alert))
				{
					SetFocusedAlert(null);
				}
			}

		}

		/// <summary>
		/// Nulling the candidate makes the stored closure a no-op, because it checks for null.
		/// Restores counts and puts the other group members back in allAlerts.
		/// </summary>
		public void UndoAddToDictionary(XAlert alert)
		{
			lock (this)
			{
				addToDictionaryCandidate = null;
				addToDictionaryCandidates.ForEach(a =>
				{
					UndoIgnoreAlert(a);
					if (!ReferenceEquals(a, alert))
					{
						allAlerts.InsertMultirangeAlert(a);
					}
				});

				addToDictionaryCandidates.Clear();

				SetFocusedAlert(new AlertSelection(alert, null));
			}
		}

		/// <summary>
		/// Ignored alerts are left alone. An updatable alert with non-empty replacement text is
		/// completed rather than deleted and is not returned. Only deleted alerts are returned, and
		/// null input gives an empty list.
		/// </summary>
		public IEnumerable<XAlert> DeleteAlerts(string[] removedAlertsIds)
		{
			lock (this)
			{
				var result = new List<XAlert>();
				if (removedAlertsIds != null)
				{
					foreach (var alertId in removedAlertsIds)
					{
						if (alertByAlertId.TryGetValue(alertId, out var alert))
						{
							if (!alert.IsIgnored)
							{
								// Apply even to unknown words: mark them as fixed/completed so we dont send them to suggestions.
								if (alert.IsUpdatable 
									&& !string.IsNullOrEmpty(XAlertTag.GetReplacementRangeTextSafe(alert)))
								{
									CompleteAlert(alert);
									log.Debug("Alert is completed #" + alertId);
								}
								else
								{
									DeleteFromUnits(alert);
									log.Debug("Delete after finished #" + alertId);
									Delete(alert);
									result.Add(alert);
								}
							}
						}
						else
						{
							log.Debug("Cannot find alert #" + alertId + " to delete.");
						}
					}
				}

				return result;
			}
		}

		public bool ContainPlagiarismAlerts()
		{
			lock (this)
			{
				return allAlerts.Any(alert => alert.ParentAlert.IsPlagiarism);
			}
		}

		public bool ContainsAlertId(string alertId) => alertByAlertId.ContainsKey(alertId);

		public bool TryGetAlert(string alertId, out XAlert alert) => alertByAlertId.TryGetValue(alertId, out alert);

		/// <summary>
		/// Alerts, the counter and the static Dictionary are not cleared here.
		/// </summary>
		public void Dispose()
		{
			SetFocusedAlert(null);
            alertByAlertId.Clear();
			allAlerts.RemoveAll();
        }
	}
}
