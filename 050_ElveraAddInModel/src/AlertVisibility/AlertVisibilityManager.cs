/*
 * Tracks which alerts from a filtered alert collection overlap the part of the Word document
 * currently on screen, keeps them in a visible collection, and provides next/previous navigation
 * between alerts and sub-alerts. The visible character range is measured by probing the active
 * window with RangeFromPoint. Collection-change events, focus changes and the iterator
 * DoNextTaskYield keep the visible set and the four navigation-availability flags up to date.
 * OnTextAreaBoundsChanged must be called before any range measurement happens, and vertical
 * positions are delegated to an OnTopWindowPositionManager that shares the visible collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.AlertVisibility;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Interfaces.SortedAlertCollections;
using Elvera.AddIn.Model.AlertPositionManager;
using Elvera.AddIn.Model.SortedAlertCollections;
using Elvera.Batteries;
using Elvera.Logging;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;
using Range = NetOffice.WordApi.Range;

namespace Elvera.AddIn.Model.AlertVisibility
{
  public class AlertVisibilityManager : IAlertVisibilityManager
  {
    private static readonly ILoggerEx Log = Logging.Logging.GetLogger<AlertVisibilityManager>();
    private readonly Func<Window> GetActiveWindow;
    private readonly IAlertCollection visibleAlerts;
    private readonly ISearchableAlertCollection filteredAlerts;
    private readonly IObservableProperty<AlertSelection> focusedAlert;
    private readonly Action<AlertSelection> focusAlert;
    private readonly Action<AlertSelection> focusVisibleAlert;
    private readonly IDisposable focusedAlertSubscription;
    private readonly IOfficeWindow officeWindow;
    private readonly IAlertVisibilityPriority alertVisibilityPriority;
    private readonly IAlertPositionManager alertPositionManager;

    /// <summary>
    /// Character positions of the measured visible main-text range; both stay 0 until a successful
    /// measurement or after Reset.
    /// </summary>
    private int visibleRangeStart;
    private int visibleRangeEnd;
    /// <summary>
    /// Pixel bounds of the document area that the range probing scans between; the top is stored 25
    /// pixels above the reported value.
    /// </summary>
    private int documentAreaTop;
    private int documentAreaBottom;
    /// <summary>
    /// Gates UpdateVisibleRangeBounds: until OnTextAreaBoundsChanged has run, no probing is done
    /// and every call reports NoChange.
    /// </summary>
    private bool boundsReceived;
    private bool isDisposed;
    private readonly ObservableProperty<bool> canShowNextAlertsBlock =
      new ObservableProperty<bool>(false, true);
    private readonly ObservableProperty<bool> canShowNextSubAlertsBlock =
      new ObservableProperty<bool>(false, true);
    private readonly ObservableProperty<bool> canShowPrevAlertsBlock =
      new ObservableProperty<bool>(false, true);
    private readonly ObservableProperty<bool> canShowPrevSubAlertsBlock =
      new ObservableProperty<bool>(false, true);

    public AlertVisibilityManager(
      IOfficeWindows officeWindows,
      IAlertVisibilityPriority alertVisibilityPriority,
      IDocCheckerFocusingAlerts alerts)
    {
      Guard.ArgumentNotNull(alerts, nameof(alerts));
      Guard.ArgumentNotNull(officeWindows, nameof(officeWindows));
      officeWindow = officeWindows.GetCurrentWindow();
      this.alertVisibilityPriority =
        Guard.CheckIfNull(alertVisibilityPriority, nameof(alertVisibilityPriority));
      GetActiveWindow = officeWindows.GetNativeActiveWindow;
      filteredAlerts = alerts.Alerts;
      focusedAlert = alerts.FocusedAlert;
      focusAlert = alerts.FocusAlert;
      focusVisibleAlert = alerts.FocusVisibleAlert;
      // The visible collection must exist before the position manager is built, because that
      // manager receives it and positions the same alerts.
      visibleAlerts = new AlertCollection(null);
      alertPositionManager =
        new OnTopWindowPositionManager(officeWindow, GetActiveWindow, officeWindow.Dpi, visibleAlerts, 20);

      // Every focus change recomputes the navigation flags, since next and previous are counted
      // from the focused alert.
      focusedAlertSubscription =
        focusedAlert.Subscribe(a => UpdateNextPrevAvailability());
      filteredAlerts.CollectionChanged += OnFilteredCollectionChanged;
      VisibleAlerts = visibleAlerts.AsObservableCollection();
    }

    public ObservableCollection<IMultirangeAlert> VisibleAlerts { get; }

    private void OnFilteredCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
      // Handlers can still fire after Dispose has unsubscribed elsewhere; the flag makes them do
      // nothing.
      if (isDisposed)
        return;
      try
      {
        // Only Remove, Add and Reset touch the visible set; other actions such as Replace or Move
        // fall through and only refresh availability.
        switch (args.Action)
        {
          case NotifyCollectionChangedAction.Remove:
            foreach (IMultirangeAlert alert in args.OldItems)
              RemoveVisibleAlert(alert);
            break;
          case NotifyCollectionChangedAction.Add:
            foreach (IMultirangeAlert alert in args.NewItems)
              OnAlertAdded(alert);
            break;
          case NotifyCollectionChangedAction.Reset:
            // On Reset the visible set is rebuilt from scratch, keeping only the filtered alerts
            // that overlap the current visible range.
            visibleAlerts.RemoveAll();
            foreach (IMultirangeAlert alert in filteredAlerts)
              OnAlertAdded(alert);
            break;
        }

        UpdateNextPrevAvailability();
      }
      catch (Exception ex)
      {
        // Exceptions are logged and swallowed, so one bad alert does not break the collection's
        // change notification for other listeners.
        Log.ErrorException("OnFilteredCollectionChanged error", ex);
      }
    }

    /// <summary>
    /// Used for single alerts arriving through Add events, which need their top computed right
    /// away; bulk updates skip this and rely on UpdateAlertTopsYield instead.
    /// </summary>
    private void AddVisibleMultirangeAlert(IMultirangeAlert multirangeAlert)
    {
      alertPositionManager.UpdateMultirangeAlertPos(visibleRangeStart, visibleRangeEnd, multirangeAlert, null);
      AddVisibleMultirangeAlertWithoutPositionUpdate(multirangeAlert);
    }

    public void AddVisibleMultirangeAlertWithoutPositionUpdate(IMultirangeAlert multirangeAlert)
    {
      // Null and already-visible alerts are ignored, so repeated calls from UpdateVisibleAlerts do
      // not create duplicates.
      if (multirangeAlert == null || visibleAlerts.IndexOfMultirangeAlert(multirangeAlert) >= 0)
        return;
      visibleAlerts.InsertMultirangeAlert(multirangeAlert);
      AlertSelection focus = focusedAlert.Value;
      // When the alert that just became visible is the focused one, focus is re-announced as
      // visible, passing the parent alert and the sub-alert if the item is one.
      if (multirangeAlert == focus?.Alert || multirangeAlert == focus?.SubAlert)
      {
        focusVisibleAlert(new AlertSelection(multirangeAlert?.ParentAlert, multirangeAlert as ISubAlert));
      }
    }

    private void RemoveVisibleAlert(IMultirangeAlert multirangeAlert)
    {
      if (multirangeAlert == null)
        return;
      using (DebugThreadUsageTracker.Measure())
      {
        visibleAlerts.RemoveMultirangeAlert(multirangeAlert);
        AlertSelection focus = focusedAlert.Value;
        // Removing the focused alert from view clears the visible focus but leaves the general
        // focus untouched.
        if (multirangeAlert == focus?.Alert || multirangeAlert == focus?.SubAlert)
        {
          focusVisibleAlert(null);
        }
      }
    }

    private void OnAlertAdded(IMultirangeAlert alert)
    {
      Range range = XAlertTag.GetRange(alert.Context);
      if (range != null)
      {
        int alertStart = range.Start;
        int alertEnd = range.End;

        // With a visible range of 100..200: an alert 120..180 is in the middle, 50..120 covers the
        // start, 150..250 covers the end, and 50..250 covers the whole range; an alert 210..220 or
        // 10..90 matches none and is not added.
        bool alertInTheMiddle = visibleRangeStart <= alertStart && alertEnd <= visibleRangeEnd;
        bool alertCoversStart = visibleRangeStart >= alertStart
                                && visibleRangeStart <= alertEnd
                                && alertEnd <= visibleRangeEnd;
        bool alertCoversEnd = visibleRangeStart <= alertStart
                              && alertStart <= visibleRangeEnd;
        bool alertCoversEntireVisibleRange = alertStart <= visibleRangeStart
                                             && visibleRangeEnd <= alertEnd;
        if (alertInTheMiddle || alertCoversStart || alertCoversEnd || alertCoversEntireVisibleRange)
          AddVisibleMultirangeAlert(alert);
      }
      else
      {
        // Alerts whose context has no Word range are only logged and never made visible.
        Log.Warn($"New alert #{alert.ParentAlert.AlertId}:{alert.LocalId} with null range!");
      }
    }

    public void Reset()
    {
      // Zeroing the bounds makes the next measurement almost certainly differ, which forces a
      // recomputation of the visible set.
      visibleRangeStart = 0;
      visibleRangeEnd = 0;
    }

    public void OnTextAreaBoundsChanged(int top, int bottom)
    {
      boundsReceived = true;
      // The top is shifted up by 25 pixels, so probing starts slightly above the reported
      // text-area top.
      documentAreaTop = top - 25;
      documentAreaBottom = bottom;
    }

    #region Alerts Scroll management

    public IObservable<IEnumerable<IMultirangeAlert>> MultirangeAlertTopChanged =>
      alertPositionManager.MultirangeAlertTopChanged;

    public IObservable<Unit> AlertPositionChanged =>
      alertPositionManager.AlertPositionChanged;

    /// <summary>
    /// Iterator that lets the caller spread the work over several steps: each yield hands control
    /// back, including every step of the position manager's top update.
    /// </summary>
    public IEnumerable<Unit> DoNextTaskYield()
    {
      if (isDisposed)
      {
        // After disposal the iterator still yields once so callers expecting at least one step are
        // not left waiting.
        yield return Unit.Default;
        yield break;
      }
      // The visible set is only recomputed when the measured bounds moved; tops are updated on
      // every run regardless.
      if (UpdateVisibleRangeBounds() != BoundsChangeResult.NoChange)
      {
        UpdateVisibleAlerts();
      }

      foreach (Unit _ in alertPositionManager
        .UpdateAlertTopsYield(visibleRangeStart, visibleRangeEnd))
        yield return _;

      UpdateNextPrevAvailability();
      yield return Unit.Default;
    }

    private void UpdateVisibleAlerts()
    {
      // With no filtered alerts the method returns early, leaving the visible set as it is.
      if (!filteredAlerts.Any())
        return;
      using (DebugThreadUsageTracker.Measure())
      {
        List<IMultirangeAlert> newVisibleAlerts = filteredAlerts
          .FindByRange(visibleRangeStart, visibleRangeEnd).ToList();

        // The removal list is materialised with ToList before removing, because RemoveVisibleAlert
        // changes the collection being enumerated.
        visibleAlerts
          .Except(newVisibleAlerts)
          .ToList()
          .ForEach(RemoveVisibleAlert);

        // Added without a position update; their tops are computed afterwards by
        // UpdateAlertTopsYield in DoNextTaskYield.
        newVisibleAlerts.ForEach(AddVisibleMultirangeAlertWithoutPositionUpdate);
      }
    }

    #region visibleRangeManagement

    /// <summary>
    ///   Updates boundaries of visible range by comparing current position with 
    ///   so far known visible ranges
    /// </summary>
    /// <returns>
    /// Returns an enum detailing how much the anchor shifted 
    /// Small - the range at top/bottom has changed + boundaries are visible
    /// Large - the anchor moved so far that it doesn't intersect with the old anchor. The entire visible range has shifted
    /// </returns>
    private BoundsChangeResult UpdateVisibleRangeBounds()
    {
      if (!boundsReceived)
        return BoundsChangeResult.NoChange;
      using (DebugThreadUsageTracker.Measure())
      {
        Window window = GetActiveWindow();
        if (window == null)
          return BoundsChangeResult.NoChange;
        int oldVisibleRangeStart = visibleRangeStart;
        int oldVisibleRangeEnd = visibleRangeEnd;

        int rightmostX = officeWindow.Left + officeWindow.Width;
        int x = 0;
        int y = documentAreaTop;

        Range newRange = null;
        // Scans a grid from the top-left corner, 100 pixels right per step and 50 pixels down per
        // row, until a point lands in the main text story, skipping headers, footnotes and other
        // stories.
        while ((newRange == null || newRange.StoryType != WdStoryType.wdMainTextStory)
               && y < documentAreaBottom)
        {
          // Each probe's range that is not kept is disposed before being replaced, releasing the
          // Word COM object.
          newRange?.Dispose();
          newRange = window.RangeFromPoint(x, y) as Range;
          x += 100;
          if (x > rightmostX)
          {
            x = 0;
            y += 50;
          }
        }

        // When no main-text point is found, the start bound keeps its old value.
        if (newRange != null && newRange.StoryType == WdStoryType.wdMainTextStory)
        {
          visibleRangeStart = newRange.Start;
          newRange.Dispose();
        }

        newRange = null;
        // The end is found the same way but scanning backwards from the bottom-right corner, 100
        // pixels left per step and 50 pixels up per row.
        y = documentAreaBottom;
        x = rightmostX;
        while ((newRange == null || newRange.StoryType != WdStoryType.wdMainTextStory)
               && y > documentAreaTop)
        {
          newRange?.Dispose();
          newRange = window.RangeFromPoint(x, y) as Range;
          x -= 100;
          if (x < 0)
          {
            x = rightmostX;
            y -= 50;
          }
        }

        if (newRange != null && newRange.StoryType == WdStoryType.wdMainTextStory)
        {
          visibleRangeEnd = newRange.End;
          newRange.Dispose();
        }

        if (visibleRangeStart != oldVisibleRangeStart || visibleRangeEnd != oldVisibleRangeEnd)
        {
          // Example with old range 100..200: new 250..350 starts after the old end, giving
          // LargeScrollDown; new 20..90 ends before the old start, giving LargeScrollUp; new
          // 150..260 overlaps and gives SmallScroll. Callers here only compare the result with
          // NoChange.
          if (visibleRangeStart >= oldVisibleRangeEnd)
          {
            return BoundsChangeResult.LargeScrollDown;
          }

          if (visibleRangeEnd <= oldVisibleRangeStart)
          {
            return BoundsChangeResult.LargeScrollUp;
          }

          return BoundsChangeResult.SmallScroll;
        }
      }
      return BoundsChangeResult.NoChange;
    }

    #endregion

    public AlertSelection GetVisibleAlert(int position)
    {
      // Negative positions and a disposed manager return null without touching the collection.
      if (isDisposed || position < 0)
        return null;
      using (DebugThreadUsageTracker.Measure())
      {
        lock (visibleAlerts)
        {
          // Ignored alerts are skipped, the rest are ordered by the visibility priority relative
          // to the currently focused alert, and the first alert that has a highlight containing
          // the position wins, so overlapping alerts resolve by priority.
          IMultirangeAlert multirangeAlert = visibleAlerts
            .Where(alert => !alert.ParentAlert.IsIgnored)
            .OrderBy(
              multirange => multirange,
              Comparer<IMultirangeAlert>.Create((x, y) =>
              {
                IAlert selectedAlert = focusedAlert.Value?.Alert;
                return alertVisibilityPriority
                  .VisibilityPriority(selectedAlert, x, y);
              }))
            .SelectMany(multirange => multirange.Highlights.Select(highlight =>
              new {multirange, highlight.Tag}))
            .Where(row => IsPositionWithinRange(row.Tag, position))
            .FirstOrDefault()?.multirange;

          return multirangeAlert == null
            ? null
            : new AlertSelection(multirangeAlert.ParentAlert,
              multirangeAlert as ISubAlert);
        }
      }
    }

    /// <summary>
    /// Uses a half-open test: with a highlight range 10..15, positions 10 through 14 match and 15
    /// does not. Tags that are not XAlertTag, or have no highlight range, never match.
    /// </summary>
    protected virtual bool IsPositionWithinRange(object alertTagObj, int pos)
    {
      Range range = (alertTagObj as XAlertTag)?.HighlightRange;
      if (range == null)
        return false;
      return range.Start <= pos && pos < range.End;
    }

    public void SetWdDontUseHTMLParagraphAutoSpacing(bool value) =>
      alertPositionManager.SetWdDontUseHTMLParagraphAutoSpacing(value);

    #endregion
    
    public void MoveToMultirangeAlertViewPort(
      IMultirangeAlert multirangeAlert,
      bool isSmoothScroll = false,
      int? desiredAlertTop = null)
    {
      // Visibility is captured before selection, because selecting in Word may scroll the view and
      // change what is visible.
      bool wasVisible = visibleAlerts.Contains(multirangeAlert);
      SelectMultirangeAlertInWord(multirangeAlert);
      bool changed = UpdateVisibleRangeBounds() != BoundsChangeResult.NoChange;
      // An alert already on screen is only scrolled when an explicit top is requested; otherwise a
      // newly shown alert is centred vertically in the document area.
      if (!wasVisible || desiredAlertTop.HasValue)
      {
        int centerOfScreen = documentAreaTop + (documentAreaBottom - documentAreaTop) / 2;
        ScrollToMultirangeAlert(multirangeAlert, desiredAlertTop ?? centerOfScreen, isSmoothScroll);
      }

      // The non-short-circuit | ensures the second bounds measurement always runs after scrolling,
      // even when the first one already reported a change.
      if (UpdateVisibleRangeBounds() != BoundsChangeResult.NoChange | changed)
      {
        UpdateVisibleAlerts();
      }
    }

    private void SelectMultirangeAlertInWord(IMultirangeAlert multirangeAlert)
    {
      if (GetActiveWindow() == null || isDisposed)
        return;
      try
      {
        // Only the first highlight is used; a duplicate of its range is collapsed to its start and
        // selected, placing the caret at the alert without altering the stored highlight range.
        if (
          XAlertTag.GetTag(multirangeAlert.Highlights.First()) is XAlertTag
          tag)
        {
          using (Range range = tag.HighlightRange.Duplicate)
          {
            int start = range.Start;
            range.SetRange(start, start);
            range.Select();
          }
        }
      }
      catch (Exception ex)
      {
        // Selection failures are only logged at debug level, so scrolling and focusing can still
        // proceed.
        Log.DebugException(
          $"Failed to select multirangeAlert #{multirangeAlert.ParentAlert.AlertId}:{multirangeAlert.LocalId} in Word",
          ex);
      }
    }

    // Note: As part of the workaround for the issue with underlines being highlighted incorrectly, 
    //       alert is selected before this call. DO NOT these two methods together.
    private void ScrollToMultirangeAlert(
      IMultirangeAlert multirangeAlert,
      int desiredAlertTop,
      bool isSmoothScroll = true)
    {
      Window wnd = GetActiveWindow();
      if (wnd == null || isDisposed)
        return;

      //Ensure the alert have proper top position
      alertPositionManager.UpdateMultirangeAlertPos(visibleRangeStart, visibleRangeEnd, multirangeAlert, null);

      var verticalOffsetInPoints =
        wnd.Application.PixelsToPoints(desiredAlertTop - multirangeAlert.Top, true);

      // A positive offset means the alert must move down on screen, so the view scrolls up through
      // SmallScroll's second (Up) argument; otherwise the Down argument is used with the negative
      // value.
      Action<float> scrollAction = verticalOffsetInPoints > 0
        ? (Action<float>) (lines => wnd.SmallScroll(Type.Missing, lines))
        : lines => wnd.SmallScroll(lines);
      // Pixel offsets are normalised to 96 DPI and divided by the zoom ratio; for example at 144
      // DPI and 200% zoom the points are multiplied by 0.5 and by about 0.667 before conversion to
      // lines.
      var TO_PIXEL_UNIT = 96f / officeWindow.Dpi.Y;
      var zoom = 100f / wnd.View.Zoom.Percentage;
      var linesToScroll = wnd.Application.PointsToLines(Math.Abs(verticalOffsetInPoints) * zoom * TO_PIXEL_UNIT);

      // Smooth scrolling issues one-line steps for the whole number of lines, dropping any
      // fractional part; instant scrolling passes the fractional count in a single call.
      if (isSmoothScroll)
        Enumerable.Range(0, (int) Math.Floor(linesToScroll))
          .ToList().ForEach(_ => scrollAction(1));
      else
        scrollAction(linesToScroll);
    }

    private void ShowNeighborAlert(
      Func<IMultirangeAlert> neighborAlertSelector,
      int? desiredTop = null)
    {
      if (isDisposed)
        return;
      try
      {
        IMultirangeAlert multirange = neighborAlertSelector();

        if (multirange == null)
          return;

        IAlert alert = multirange.ParentAlert;
        ISubAlert subAlert = multirange as ISubAlert;

        // The view is moved before focus changes, so focus listeners see the alert already in the
        // visible set when it was scrolled into view.
        MoveToMultirangeAlertViewPort(multirange, true, desiredTop);
        focusAlert(new AlertSelection(alert, subAlert));
      }
      catch (Exception ex)
      {
        Log.ErrorException("ShowNeighborAlert failed", ex);
      }
    }

    public void ShowNextAlert() => ShowNeighborAlert(GetNextMultirange);

    public void ShowNextSubAlert(int? desiredTop) => ShowNeighborAlert(GetNextSubAlert, desiredTop);

    private ISubAlert GetNextSubAlert() => GetNeighborSubAlert(i => i + 1);

    private ISubAlert GetPrevSubAlert() => GetNeighborSubAlert(i => i - 1);

    private ISubAlert GetNeighborSubAlert(Func<int, int> indexSelector)
    {
      // Returns null when nothing is focused or the focused alert has no sub-alerts.
      if (focusedAlert.Value == null || !focusedAlert.Value.Alert.SubAlerts.Any())
        return null;
      IAlert alert = focusedAlert.Value.Alert;
      ISubAlert subAlert = focusedAlert.Value.SubAlert;
      IReadOnlyList<ISubAlert> subAlerts = alert.SubAlerts;
      // Without a focused sub-alert both directions target index 0; with 3 sub-alerts and index 2
      // focused, next gives 3, which is out of range and yields null.
      int targetIndex = subAlert != null
        ? indexSelector(subAlerts.ToList().IndexOf(subAlert))
        : 0;
      return targetIndex >= 0 && targetIndex < subAlerts.Count
        ? subAlerts[targetIndex]
        : null;
    }

    private IMultirangeAlert GetNextMultirange()
    {
      // Starts right after the focused alert; if the focus is not in the filtered collection,
      // starts from the first alert at or after the top of the visible range as located by
      // IndexByPosition.
      int focusedMultirangeIndex =
        filteredAlerts.IndexOfMultirangeAlert(focusedAlert.Value?.ToMultirangeAlert());
      return filteredAlerts
        .Skip(
          focusedMultirangeIndex >= 0
            ? focusedMultirangeIndex + 1
            : filteredAlerts.IndexByPosition(visibleRangeStart))
        .FirstOrDefault(a => !a.ParentAlert.IsIgnored);
    }

    public void ShowPrevAlert() => ShowNeighborAlert(GetPrevMultirange);

    public void ShowPrevSubAlert(int? desiredTop) => ShowNeighborAlert(GetPrevSubAlert, desiredTop);

    private IMultirangeAlert GetPrevMultirange()
    {
      int focusedMultirangeIndex =
        filteredAlerts.IndexOfMultirangeAlert(focusedAlert.Value?.ToMultirangeAlert());
      // Takes the alerts before the focused one (or before the visible-range index) and walks them
      // backwards, so the closest earlier non-ignored alert is returned.
      return filteredAlerts
        .Take(focusedMultirangeIndex >= 0
          ? focusedMultirangeIndex
          : filteredAlerts.IndexByPosition(visibleRangeStart))
        .Reverse()
        .FirstOrDefault(a => !a.ParentAlert.IsIgnored);
    }

    /// <summary>
    /// Each flag is recomputed by running the real neighbour lookups, so the buttons reflect
    /// exactly what the Show methods would do.
    /// </summary>
    private void UpdateNextPrevAvailability()
    {
      using (DebugThreadUsageTracker.Measure())
      {
        canShowPrevAlertsBlock.Set(GetPrevMultirange() != null);
        canShowNextAlertsBlock.Set(GetNextMultirange() != null);
        canShowPrevSubAlertsBlock.Set(GetPrevSubAlert() != null);
        canShowNextSubAlertsBlock.Set(GetNextSubAlert() != null);
      }
    }

    public IObservableProperty<bool> CanShowNextAlertsBlock => canShowNextAlertsBlock;
    public IObservableProperty<bool> CanShowNextSubAlertsBlock => canShowNextSubAlertsBlock;
    public IObservableProperty<bool> CanShowPrevAlertsBlock => canShowPrevAlertsBlock;
    public IObservableProperty<bool> CanShowPrevSubAlertsBlock => canShowPrevSubAlertsBlock;

    enum BoundsChangeResult
    {
      NoChange,
      SmallScroll,
      LargeScrollUp,
      LargeScrollDown
    }

    public void Dispose()
    {
      if (isDisposed)
        return;
      // The flag is set first so event handlers and iterators that run during teardown return
      // immediately.
      isDisposed = true;
      focusedAlertSubscription.Dispose();
      alertPositionManager.Dispose();
      canShowNextAlertsBlock.Dispose();
      canShowPrevAlertsBlock.Dispose();
      filteredAlerts.CollectionChanged -= OnFilteredCollectionChanged;
      // Clearing happens under the same lock GetVisibleAlert uses, so a concurrent lookup sees
      // either the full set or none.
      lock (visibleAlerts)
      {
        visibleAlerts.RemoveAll();
        focusAlert(null);
      }
    }
  }
}
