/*
 * Tracks which alerts in the active Word window fall inside the visible stretch of main document
 * text. Visible alerts live in the shared visibleAlerts collection. Alerts that end before the
 * visible range sit in one sorted index, and alerts that start after it sit in another.
 * OnFilteredCollectionChanged routes changes in filteredAlerts into one of these three sets. Each
 * DoNextTaskYield pass re-measures the visible range, moves alerts across the set boundaries, and
 * asks the position manager to recompute tops, yielding between chunks so its caller can spread
 * the work. Next/previous navigation walks filteredAlerts from the focused alert and publishes
 * whether each direction is available through two observable flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Runtime.CompilerServices;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.AlertPositionManager;
using Elvera.AddIn.Model.SortedAlertCollections;
using Elvera.Batteries;
using Elvera.Logging;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;

namespace Elvera.AddIn.Model
{
	/// <summary>
	/// A class to update visibility of alerts
	/// </summary>
	public class AlertVisibilityManager: IDisposable
	{
		private static readonly ILoggerEx Log = Logging.GetLogger<AlertVisibilityManager>();

		/// <summary>
		/// Character positions in the main text story; only UpdateVisibleRangeBounds and Reset
		/// change them, and both start at 0, so before the first measurement an alert starting
		/// after position 0 is filed in the after-range index.
		/// </summary>
		private int visibleRangeStart;
		public int VisibleRangeStart { get { return visibleRangeStart; } }
		private int visibleRangeEnd;
		public int VisibleRangeEnd { get { return visibleRangeEnd; } }

		private readonly Func<Window> GetActiveWindow;
		private readonly SortedAlertCollection visibleAlerts;
		private readonly SortedAlertCollection filteredAlerts;
		private readonly IObservableProperty<IAlert> focusedAlert;
		private readonly Action<IAlert> focusAlert;
		private readonly Action<IAlert> focusVisibleAlert;
		/// <summary>
		/// With ByEndComparer the alert nearest the visible range (largest End) is last here, while
		/// with the inverted cached comparer it is first; the two delegates below hide that
		/// difference from callers.
		/// </summary>
		private readonly AlertsIndex alertsBeforeVisibleRange;
		private readonly Func<IAlert> alertsBeforeVisibleRangeLastOrDefaultAction;
		private readonly Func<IAlert> alertsBeforeVisibleRangeLastOrDefaultPredAction;
		private readonly AlertsIndex alertsAfterVisibleRange;
		private readonly IDisposable focusedAlertSubscription;

		private readonly IOfficeWindow officeWindow;
		private readonly IAlertPositionManager alertPositionManager;
		private readonly UnderlineEngineType underlineEngineType;

		/// <summary>
		/// Pixel bounds of the text area from OnTextAreaBoundsChanged; until that first call
		/// boundsReceived stays false and UpdateVisibleRangeBounds reports NoChange.
		/// </summary>
		private int documentAreaTop;
		private int documentAreaBottom;
		private bool boundsReceived;

		/// <summary>
		/// Both flags start false and are only changed by UpdateNextPrevAvailability.
		/// </summary>
		private readonly ObservableProperty<bool> canShowNextAlertsBlock = new ObservableProperty<bool>(false, true);
		private readonly ObservableProperty<bool> canShowPrevAlertsBlock = new ObservableProperty<bool>(false, true);
		private bool isDisposed;

		public AlertVisibilityManager(IOfficeWindow officeWindow,
			Func<Window> getActiveWindow,
			SortedAlertCollection filteredAlerts,
			SortedAlertCollection visibleAlerts,
			IObservableProperty<IAlert> focusedAlert,
			Action<IAlert> focusAlert,
			Action<IAlert> focusVisibleAlert,
			UnderlineEngineType underlineEngineType,
			bool isPerformanceOptimization)
		{
			this.officeWindow = officeWindow;
			this.GetActiveWindow = getActiveWindow;
			this.filteredAlerts = filteredAlerts;
			this.visibleAlerts = visibleAlerts;
			this.focusedAlert = focusedAlert;
			this.focusAlert = focusAlert;
			this.focusVisibleAlert = focusVisibleAlert;

			// The performance option switches both indexes to comparers that read cached highlight
			// ranges, and reverses the before-index so its nearest alert comes first.
			alertsBeforeVisibleRange = new AlertsIndex(!isPerformanceOptimization ? (IComparer<IAlert>)new ByEndComparer() : new ByEndInversedComparerCached());
			alertsAfterVisibleRange = new AlertsIndex(!isPerformanceOptimization ? (IComparer<IAlert>)new ByStartComparer() : new ByStartComparerCached());

			// Both variants return the before-range alert with the largest End, which is the one
			// that would become visible first when scrolling up.
			alertsBeforeVisibleRangeLastOrDefaultAction = isPerformanceOptimization ? (Func<IAlert>)(() => alertsBeforeVisibleRange.FirstOrDefault()) : () => alertsBeforeVisibleRange.LastOrDefault();
			alertsBeforeVisibleRangeLastOrDefaultPredAction = isPerformanceOptimization ? (Func<IAlert>)(() => alertsBeforeVisibleRange.FirstOrDefault(a => !a.IsIgnored)) : () => alertsBeforeVisibleRange.LastOrDefault(a => !a.IsIgnored);

			this.underlineEngineType = underlineEngineType;
			// The OnTop engine gets a manager that also needs the window DPI; every other engine
			// type uses the in-document manager.
			this.alertPositionManager = underlineEngineType != UnderlineEngineType.OnTop ?
				(IAlertPositionManager)new InDocumentAlertPositionManager(GetActiveWindow, this.visibleAlerts) :
				new OnTopWindowPositionManager(GetActiveWindow, this.officeWindow.Dpi, this.visibleAlerts);

			// Availability of next/previous is recomputed whenever the focused alert changes; the
			// subscription is released in Dispose.
			this.focusedAlertSubscription = focusedAlert.Subscribe(a => UpdateNextPrevAvailability());

			filteredAlerts.CollectionChanged += this.OnFilteredCollectionChanged;
		}

		void OnFilteredCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			// Events that arrive after Dispose are ignored, because the indexes and subscriptions
			// are already torn down.
			if (isDisposed) return;
			try
			{
				switch (args.Action)
				{
					case NotifyCollectionChangedAction.Remove:
						foreach (IAlert removed in args.OldItems)
						{
							// The short-circuit stops at the first set that held the alert:
							// visible first, then before-range, then after-range.
							if (!RemoveVisibleAlert(removed) && !alertsBeforeVisibleRange.Remove(removed))
								alertsAfterVisibleRange.Remove(removed);
						}
						break;
					case NotifyCollectionChangedAction.Add:
						// Items must be XAlert; any other type throws InvalidCastException, which
						// the catch below logs, and the remaining items of the event are not
						// processed.
						foreach (XAlert added in args.NewItems)
						{
							OnAlertAdded(added);
						}
						break;
					// A reset rebuilds all three sets from scratch against the current visible
					// bounds.
					case NotifyCollectionChangedAction.Reset:
						visibleAlerts.Clear();
						alertsBeforeVisibleRange.Clear();
						alertsAfterVisibleRange.Clear();
						foreach (XAlert added in filteredAlerts)
						{
							OnAlertAdded(added);
						}
						break;
				}
				UpdateNextPrevAvailability();
			}
			catch (Exception exc)
			{
				Log.ErrorException("OnFilteredCollectionChanged error", exc);
			}
		}

		/// <summary>
		/// The top is refreshed even when the alert is already visible; the insert and the focus
		/// notification happen only for alerts not yet in the set.
		/// </summary>
		private void AddVisibleAlert(IAlert alert)
		{
			var xalert = (XAlert)alert;
			alertPositionManager.UpdateAlertTop(visibleRangeStart, visibleRangeEnd, xalert);
			if (visibleAlerts.IndexOf(alert) < 0)
			{
				visibleAlerts.Insert(xalert, filteredAlerts);
				if (alert == focusedAlert.Value)
					focusVisibleAlert(alert);
			}
		}

		/// <summary>
		/// Used by the batch scans, whose callers recompute every top afterwards through
		/// UpdateAlertTopsYield.
		/// </summary>
		private void AddVisibleAlertWithoutPositionUpdate(IAlert alert)
		{
			var xalert = (XAlert)alert;
			if (visibleAlerts.IndexOf(alert) < 0)
			{
				visibleAlerts.Insert(xalert, filteredAlerts);
				if (alert == focusedAlert.Value)
					focusVisibleAlert(alert);
			}
		}

		/// <summary>
		/// Returns whether the visible set held the alert; visible focus is cleared whenever the
		/// focused alert is passed, even if it was not in the set.
		/// </summary>
		private bool RemoveVisibleAlert(IAlert alert)
		{
			var removed = visibleAlerts.Remove(alert);
			if (alert == focusedAlert.Value)
				focusVisibleAlert(null);
			return removed;
		}

		/// <summary>
		/// With visible range 100..200, an alert at 250..260 goes after, 40..90 goes before, and
		/// 90..120 or 200..210 is shown, because only Start &gt; 200 or End &lt; 100 excludes an
		/// alert.
		/// </summary>
		private void OnAlertAdded(XAlert alert)
		{
			var range = XAlertTag.GetHighlightRange(alert);
			if (range != null)
			{
				if (range.Start > visibleRangeEnd)
					alertsAfterVisibleRange.Add(alert);
				else if (range.End < visibleRangeStart)
					alertsBeforeVisibleRange.Add(alert);
				else
					AddVisibleAlert(alert);
			}
			else
				Log.Warn("New alert with null range!");
		}

		public void Reset()
		{
			visibleRangeStart = 0;
			visibleRangeEnd = 0;
		}

		/// <summary>
		/// The first call enables visible-range measurement.
		/// </summary>
		public void OnTextAreaBoundsChanged(int top, int bottom)
		{
			boundsReceived = true;
			//magic 25 constant for office adding
			this.documentAreaTop = top - 25;
			this.documentAreaBottom = bottom;
		}

		public IObservable<IEnumerable<IAlert>> AlertTopChanged { get { return alertPositionManager.AlertTopChanged; } }

		public IObservable<Unit> AlertPositionChanged
		{
			get { return alertPositionManager.AlertPositionChanged; }
		}

		/// <summary>
		/// Lazy iterator: nothing runs until the caller enumerates it, and each yielded Unit is a
		/// point where the caller may pause; after Dispose it yields once and stops.
		/// </summary>
		public IEnumerable<Unit> DoNextTaskYield()
		{
			if (isDisposed)
			{
				yield return Unit.Default;
				yield break;
			}

			var bcr = UpdateVisibleRangeBounds();
			// Scrolled-out alerts are moved into the indexes first, so the scans below see them.
			RemoveScrolledOutAlerts(true);
			// After a jump down past the old end, before-range alerts end before the old start and
			// therefore before the new start, so only the after-range index can supply newly
			// visible alerts; the jump up is the mirror case.
			if (bcr == BoundsChangeResult.LargeScrollDown)
			{
				foreach (var unit in CheckForNewBottomVisibleAlertsYield())
					yield return unit;
				foreach (var unit in alertPositionManager.UpdateAlertTopsYield(visibleRangeStart, visibleRangeEnd))
					yield return unit;
			}
			else if (bcr == BoundsChangeResult.LargeScrollUp)
			{
				foreach (var unit in CheckForNewTopVisibleAlertsYield())
					yield return unit;
				foreach (var unit in alertPositionManager.UpdateAlertTopsYield(visibleRangeStart, visibleRangeEnd))
					yield return unit;
			}
			else
			{
				foreach (var unit in CheckForNewBottomVisibleAlertsYield())
					yield return unit;
				foreach (var unit in CheckForNewTopVisibleAlertsYield())
					yield return unit;
				// Tops are skipped only when the bounds did not move and the engine is not OnTop.
				if (bcr != BoundsChangeResult.NoChange || this.underlineEngineType == UnderlineEngineType.OnTop)
					foreach (var unit in alertPositionManager.UpdateAlertTopsYield(visibleRangeStart, visibleRangeEnd))
						yield return unit;
			}
			// always check it on the loop end, even if nothing else changed - e.g. the user removed alert with text edit
			UpdateNextPrevAvailability();
			yield return Unit.Default;
		}

		private enum BoundsChangeResult
		{
			NoChange,
			SmallScroll,
			LargeScrollUp,
			LargeScrollDown
		}

		/// <summary>
		/// Probes the window on a grid of points 100 px apart horizontally and 50 px apart
		/// vertically. The first scan runs from the top-left along each row and the second from the
		/// bottom-right backwards, each stopping at the first main-text range. A bound whose scan
		/// finds nothing keeps its old value. For example, old 100..200 with new 250..400 is
		/// LargeScrollDown, because 250 &gt;= 200, while new 150..300 is SmallScroll.
		/// </summary>
		private BoundsChangeResult UpdateVisibleRangeBounds()
		{
			if (boundsReceived)
			{
				var activeWindow = GetActiveWindow();
				if (activeWindow == null)
					return BoundsChangeResult.NoChange;
				int prevVisibleRangeStart = visibleRangeStart;
				int prevVisibleRangeEnd = visibleRangeEnd;
				int right = officeWindow.Left + officeWindow.Width;
				int left = 0;
				int y = documentAreaTop;
				Range r = null;
				while ((r == null || r.StoryType != WdStoryType.wdMainTextStory) && y < documentAreaBottom)
				{
					// Each probed range is disposed before the next probe to release its COM
					// proxy.
					if (r != null)
						r.Dispose();
					r = activeWindow.RangeFromPoint(left, y) as Range;
					left += 100;
					if (left > right)
					{
						left = 0;
						y += 50;
					}
				}
				if (r != null && r.StoryType == WdStoryType.wdMainTextStory)
				{
					visibleRangeStart = r.Start;
					r.Dispose();
				}
				// Cleared so the bottom scan does not test or dispose the range already disposed
				// above.
				r = null;

				y = documentAreaBottom;
				left = right;
				while ((r == null || r.StoryType != WdStoryType.wdMainTextStory) && y > documentAreaTop)
				{
					if (r != null)
						r.Dispose();
					r = activeWindow.RangeFromPoint(left, y) as Range;
					left -= 100;
					if (left < 0)
					{
						left = right;
						y -= 50;
					}
				}
				if (r != null && r.StoryType == WdStoryType.wdMainTextStory)
				{
					visibleRangeEnd = r.End;
					r.Dispose();
				}
				if (visibleRangeStart != prevVisibleRangeStart ||
					visibleRangeEnd != prevVisibleRangeEnd)
				{
					if (visibleRangeStart >= prevVisibleRangeEnd)
						return BoundsChangeResult.LargeScrollDown;
					if (visibleRangeEnd <= prevVisibleRangeStart)
						return BoundsChangeResult.LargeScrollUp;
					return BoundsChangeResult.SmallScroll;
				}
			}
			return BoundsChangeResult.NoChange;
		}

		/// <summary>
		/// Returns false with start 0 when the alert has no highlight range or reading it throws;
		/// the exception is logged, not rethrown.
		/// </summary>
		private bool GetAlertStart(IAlert a, out int start)
		{
			start = 0;
			try
			{
				var r = XAlertTag.GetHighlightRange(a);
				if (r != null)
				{
					start = r.Start;
					return true;
				}
			}
			catch (Exception e)
			{
				Log.WarnException("Error accessing alert bounds", e);
			}
			return false;
		}

		private bool GetAlertEnd(IAlert a, out int end)
		{
			end = 0;
			try
			{
				var r = XAlertTag.GetHighlightRange(a);
				if (r != null)
				{
					end = r.End;
					return true;
				}
			}
			catch (Exception e)
			{
				Log.WarnException("Error accessing alert bounds", e);
			}
			return false;
		}

		/// <summary>
		/// The front walk stops at the first visible alert starting at or after visibleRangeStart.
		/// Alerts that end before that point move to the before-range index, while alerts that
		/// start before it but reach into the range stay. Alerts whose bounds cannot be read are
		/// dropped without being indexed. The back walk mirrors this at visibleRangeEnd. Returns
		/// true if any alert was moved into an index.
		/// </summary>
		private bool RemoveScrolledOutAlerts(bool removeAll)
		{
			var result = false;
			var a = visibleAlerts.FirstOrDefault();
			while (a != null)
			{
				var next = visibleAlerts.GetNext(a);
				int start;
				int end;
				if (GetAlertStart(a, out start))
				{
					if (start >= visibleRangeStart)
						break;
					if (GetAlertEnd(a, out end))
					{
						if (end < visibleRangeStart)
						{
							RemoveVisibleAlert(a);
							alertsBeforeVisibleRange.Add(a);
							result = true;
							// With removeAll false, at most one alert per edge is moved per call.
							if (!removeAll)
								break;
						}
					}
					else
					{
						RemoveVisibleAlert(a);
					}
				}
				else
				{
					RemoveVisibleAlert(a);
				}
				a = next;
			}

			a = visibleAlerts.LastOrDefault();
			while (a != null)
			{
				var prev = visibleAlerts.GetPrevious(a);
				int start;
				int end;
				if (GetAlertEnd(a, out end))
				{
					if (end <= visibleRangeEnd)
						break;
					if (GetAlertStart(a, out start))
					{
						if (start <= visibleRangeEnd)
							break;
						RemoveVisibleAlert(a);
						alertsAfterVisibleRange.Add(a);
						result = true;
						if (!removeAll)
							break;
					}
					else
					{
						RemoveVisibleAlert(a);
					}
				}
				else
				{
					RemoveVisibleAlert(a);
				}
				a = prev;
			}
			return result;
		}

		/// <summary>
		/// Takes after-range alerts in Start order while they start at or before visibleRangeEnd.
		/// After a large jump an alert can lie wholly before the new range; it is then moved to the
		/// before-range index instead. Alerts with unreadable bounds leave the index without being
		/// shown. The iterator yields after every fifth shown alert and once at the end.
		/// </summary>
		private IEnumerable<Unit> CheckForNewBottomVisibleAlertsYield()
		{
			int idx = 0;
			IAlert a;
			while ((a = alertsAfterVisibleRange.FirstOrDefault()) != null)
			{
				int start;
				if (GetAlertStart(a, out start))
				{
					if (start <= visibleRangeEnd)
					{
						alertsAfterVisibleRange.Remove(a);
						int end;
						if (GetAlertEnd(a, out end))
						{
							if (end >= visibleRangeStart)
							{
								AddVisibleAlertWithoutPositionUpdate(a);
								if ((++idx)%5 == 0)
									yield return Unit.Default;
							}
							else
								alertsBeforeVisibleRange.Add(a);
						}
					}
					else
						break;
				}
				else
					alertsAfterVisibleRange.Remove(a);
			}
			yield return Unit.Default;
		}

		/// <summary>
		/// Mirror of the bottom scan: it takes the before-range alert with the largest End while
		/// that End reaches visibleRangeStart, and sends alerts lying wholly after the range to the
		/// after-range index.
		/// </summary>
		private IEnumerable<Unit> CheckForNewTopVisibleAlertsYield()
		{
			int idx = 0;
			IAlert a;
			while ((a = alertsBeforeVisibleRangeLastOrDefaultAction()) != null)
			{
				int end;
				if (GetAlertEnd(a, out end))
				{
					if (end >= visibleRangeStart)
					{
						alertsBeforeVisibleRange.Remove(a);
						int start;
						if (GetAlertStart(a, out start))
						{
							if (start <= visibleRangeEnd)
							{
								AddVisibleAlertWithoutPositionUpdate(a);
								if ((++idx) % 5 == 0)
									yield return Unit.Default;
							}
							else
							{
								alertsAfterVisibleRange.Add(a);
							}
						}
					}
					else
						break;
				}
				else
					alertsBeforeVisibleRange.Remove(a);
			}
			yield return Unit.Default;
		}

		/// <summary>
		/// Returns the top alert at specified rtf position. Alerts with higher priority overlap the ones
		/// with lower priority.
		/// </summary>
		public XAlert GetVisibleAlert(int pos)
		{
			// Without the early return, a disposed manager would scan a cleared collection and
			// hold its lock for no result.
			if (isDisposed)
			{
				return null;
			}

			XAlert result = null;
			// Locked because navigation and Dispose also lock visibleAlerts.
			lock (visibleAlerts)
			{
				foreach (var a in visibleAlerts)
				{
					var r = XAlertTag.GetHighlightRange(a);
					// Returning at the first alert starting past pos assumes visibleAlerts is
					// ordered by Start.
					if (r.Start > pos)
						return result;
					// A lower AlertPriority wins, and ties keep the earlier alert: for A 10..30
					// with priority 2 and B 15..20 with priority 1, pos 17 returns B.
					if (result == null || a.AlertPriority.CompareTo(result.AlertPriority) < 0)
						if (r.Start <= pos && pos < r.End)
							result = (XAlert)a;
				}
			}
			return result;
		}

		public void SetWdDontUseHTMLParagraphAutoSpacing(bool value)
		{
			alertPositionManager.SetWdDontUseHTMLParagraphAutoSpacing(value);
		}

		public void ScrollToAlert(IAlert alert, int desiredAlertTop)
		{
			if (isDisposed)
			{
				return;
			}
			var activeWindow = GetActiveWindow();
			if (activeWindow != null)
			{
				// The pixel gap is converted to points, then to lines, and scaled by 100/zoom; at
				// 200% zoom a 20-line gap scrolls 10 lines. A positive gap means the alert must
				// move down, so the window scrolls up, and gaps within three lines are ignored.
				var points = activeWindow.Application.PixelsToPoints(desiredAlertTop - alert.Top, true);
				var lines = (int)(activeWindow.Application.PointsToLines(points) * 100 / activeWindow.View.Zoom.Percentage);
				if (lines > 3)
				{
					for (int i = 0; i < lines; i++)
					{
						activeWindow.SmallScroll(System.Type.Missing, 1, System.Type.Missing, System.Type.Missing);
					}
				}
				else if (lines < -3)
				{
					for (int i = 0; i < -lines; i++)
					{
						activeWindow.SmallScroll(1, System.Type.Missing, System.Type.Missing, System.Type.Missing);
					}
				}
			}
		}

		/// <summary>
		/// The alert's top is refreshed first, then the window scrolls only when the alert lies
		/// below the text area's midpoint; with top 100 and bottom 700, the target is 400.
		/// </summary>
		private void CenterAlert(IAlert alert)
		{
			var xalert = (XAlert)alert;
			alertPositionManager.UpdateAlertTop(visibleRangeStart, visibleRangeEnd, xalert);
			var alertTopDesired = documentAreaTop + (documentAreaBottom - documentAreaTop)/2;
			if (xalert.Top > alertTopDesired)
				ScrollToAlert(alert, alertTopDesired);
		}

		public void ShowNextAlert(Action<IAlert> selectAlert)
		{
			if (isDisposed)
			{
				return;
			}

			try
			{
				var alert = GetNextAlert();
				if (alert != null)
				{
					selectAlert(alert);
					// The bounds are re-measured before centering so UpdateAlertTop uses the
					// current range.
					UpdateVisibleRangeBounds();
					CenterAlert(alert);
					// ToList forces the lazy iterator to run now; without it no tops would be
					// updated.
					alertPositionManager.UpdateAlertTopsYield(visibleRangeStart, visibleRangeEnd).ToList();
					AddVisibleAlert(alert);
					focusAlert(alert);
				}
			}
			catch (Exception ex)
			{
				Log.ErrorException("ShowNextAlert failed", ex);
			}
		}

		/// <summary>
		/// The search continues forward from the focused alert and skips ignored ones. If the
		/// focused alert is last, it returns null without a fallback. If the focused alert is not
		/// found, IndexOf gives 0 after the +1, the loop is skipped, and the first non-ignored
		/// visible alert is used, then the after-range index. The same fallback applies when every
		/// later alert is ignored.
		/// </summary>
		private IAlert GetNextAlert()
		{
			if (focusedAlert.Value != null)
			{
				var focusedAlertIndex = filteredAlerts.IndexOf(focusedAlert.Value) + 1;
				if (focusedAlertIndex == 0)
					Log.Debug("Focused alert is not in filteredAlerts collection");
				if (focusedAlertIndex >= filteredAlerts.Count)
					return null;
				while (focusedAlertIndex > 0 && focusedAlertIndex < filteredAlerts.Count)
				{
					if (!filteredAlerts[focusedAlertIndex].IsIgnored)
						return filteredAlerts[focusedAlertIndex];
					focusedAlertIndex++;
				}
			}
			lock (visibleAlerts)
			{
				var firstVisible = visibleAlerts.FirstOrDefault(x => !x.IsIgnored);
				if (firstVisible != null)
					return firstVisible;
			}
			return alertsAfterVisibleRange.FirstOrDefault(a => !a.IsIgnored);
		}

		public void ShowPrevAlert(Action<IAlert> selectAlert)
		{
			if (isDisposed)
			{
				return;
			}

			try
			{
				var alert = GetPrevAlert();
				if (alert != null)
				{
					selectAlert(alert);
					AddVisibleAlert(alert);
					focusAlert(alert);
				}
			}
			catch (Exception ex)
			{
				Log.ErrorException("ShowPrevAlert failed", ex);
			}
		}

		/// <summary>
		/// The search moves backward from the focused alert. A missing focused alert gives -2 and a
		/// first alert gives -1, so both skip the loop and fall back to the nearest non-ignored
		/// before-range alert.
		/// </summary>
		private IAlert GetPrevAlert()
		{
			if (focusedAlert.Value != null)
			{
				var focusedAlertIndex = filteredAlerts.IndexOf(focusedAlert.Value) - 1;
				if (focusedAlertIndex < -1)
					Log.Debug("Focused alert is not in filteredAlerts collection");
				while (focusedAlertIndex >= 0 && focusedAlertIndex < filteredAlerts.Count)
				{
					if (!filteredAlerts[focusedAlertIndex].IsIgnored)
						return filteredAlerts[focusedAlertIndex];
					focusedAlertIndex--;
				}
			}
			return alertsBeforeVisibleRangeLastOrDefaultPredAction();
		}

		private void UpdateNextPrevAvailability()
		{
			// Recomputes both flags from the same searches that ShowPrevAlert and ShowNextAlert
			// use.
			canShowPrevAlertsBlock.Set(GetPrevAlert() != null);
			canShowNextAlertsBlock.Set(GetNextAlert() != null);
		}

		public IObservableProperty<bool> CanShowNextAlertsBlock { get { return canShowNextAlertsBlock; } }

		public IObservableProperty<bool> CanShowPrevAlertsBlock { get { return canShowPrevAlertsBlock; } }

		public void Dispose()
		{
			if (!isDisposed)
			{
				// The flag is set first, so event handlers and public calls that arrive during
				// teardown return early.
				isDisposed = true;
				this.focusedAlertSubscription.Dispose();
				this.alertPositionManager.Dispose();
				this.canShowNextAlertsBlock.Dispose();
				this.canShowPrevAlertsBlock.Dispose();
				this.filteredAlerts.CollectionChanged -= this.OnFilteredCollectionChanged;
				// Cleared under the same lock that readers of visibleAlerts take.
				lock (visibleAlerts)
				{
					visibleAlerts.Clear();
					this.focusAlert(null);
				}
			}
		}

		/// <summary>
		/// SortedSet-based collection
		/// </summary>
		private class AlertsIndex
		{
			/// <summary>
			/// Ordering and element identity both come entirely from the comparer given to the
			/// constructor.
			/// </summary>
			private readonly SortedSet<IAlert> alerts;

			public bool Add(IAlert a)
			{
				return alerts.Add(a);
			}

			public bool Remove(IAlert a)
			{
				return alerts.Remove(a);
			}

			public IAlert FirstOrDefault()
			{
				return alerts.FirstOrDefault();
			}

			public IAlert LastOrDefault()
			{
				return alerts.LastOrDefault();
			}

			public IAlert FirstOrDefault(Func<IAlert,bool> predicate)
			{
				return alerts.FirstOrDefault(predicate);
			}

			public IAlert LastOrDefault(Func<IAlert, bool> predicate)
			{
				return alerts.LastOrDefault(predicate);
			}

			public void Clear()
			{
				alerts.Clear();
			}

			public AlertsIndex(IComparer<IAlert> comparer)
			{
				this.alerts = new SortedSet<IAlert>(comparer);
			}
		}

		/// <summary>
		/// SortedSet treats a comparison result of 0 as the same element. Two distinct alerts with
		/// equal End are ordered by identity; with equal or both-null ranges they count as one
		/// entry, and the second Add returns false.
		/// </summary>
		private class ByEndComparer : IComparer<IAlert>
		{
			public int Compare(IAlert x, IAlert y)
			{
				if (x == y)
					return 0;
				var xRange = XAlertTag.GetHighlightRange(x);
				var yRange = XAlertTag.GetHighlightRange(y);
				if (xRange == yRange) //nulls are also handled here
					return 0;
				if (xRange == null)
					return -1;
				if (yRange == null)
					return 1;
				try
				{
					var diff = xRange.End - yRange.End;
					return diff != 0 ? diff : RuntimeHelpers.GetHashCode(x).CompareTo(RuntimeHelpers.GetHashCode(y));
				}
				catch
				{
					return 0;
				}
			}
		}

		private class ByStartComparer : IComparer<IAlert>
		{
			/// <summary>
			/// Same rules as ByEndComparer but keyed on Start; a null range sorts first, and if
			/// reading a range throws, the pair counts as equal.
			/// </summary>
			public int Compare(IAlert x, IAlert y)
			{
				if (x == y)
					return 0;
				var xRange = XAlertTag.GetHighlightRange(x);
				var yRange = XAlertTag.GetHighlightRange(y);
				if (xRange == yRange) //nulls are also handled here
					return 0;
				if (xRange == null)
					return -1;
				if (yRange == null)
					return 1;
				try
				{
					var diff = xRange.Start - yRange.Start;
					return diff != 0 ? diff : RuntimeHelpers.GetHashCode(x).CompareTo(RuntimeHelpers.GetHashCode(y));
				}
				catch
				{
					return 0;
				}
			}
		}

		private class ByEndInversedComparerCached : IComparer<IAlert>
		{
			/// <summary>
			/// Reversed order: a larger End comes first and a null range sorts last. Ranges are
			/// read through the cached accessor. For Ends 50 and 80, the diff 80 - 50 is positive,
			/// so the alert ending at 80 precedes.
			/// </summary>
			public int Compare(IAlert x, IAlert y)
			{
				if (x == y)
					return 0;
				var xRange = XAlertTag.GetHighlightRangeCached(x);
				var yRange = XAlertTag.GetHighlightRangeCached(y);
				if (xRange == yRange) //nulls are also handled here
					return 0;
				if (xRange == null)
					return 1;
				if (yRange == null)
					return -1;
				try
				{
					var diff = yRange.End - xRange.End;
					return diff != 0 ? diff : RuntimeHelpers.GetHashCode(x).CompareTo(RuntimeHelpers.GetHashCode(y));
				}
				catch
				{
					return 0;
				}
			}
		}

		private class ByStartComparerCached : IComparer<IAlert>
		{
			/// <summary>
			/// Same as ByStartComparer but reads ranges through the cached accessor.
			/// </summary>
			public int Compare(IAlert x, IAlert y)
			{
				if (x == y)
					return 0;
				var xRange = XAlertTag.GetHighlightRangeCached(x);
				var yRange = XAlertTag.GetHighlightRangeCached(y);
				if (xRange == yRange) //nulls are also handled here
					return 0;
				if (xRange == null)
					return -1;
				if (yRange == null)
					return 1;
				try
				{
					var diff = xRange.Start - yRange.Start;
					return diff != 0 ? diff : RuntimeHelpers.GetHashCode(x).CompareTo(RuntimeHelpers.GetHashCode(y));
				}
				catch
				{
					return 0;
				}
			}
		}
	}
}
