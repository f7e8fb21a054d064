/*
 * Shows an inline typing-suggestion hint beside the caret and handles applying it, previewing it
 * and reporting feedback on it. Start subscribes to the wiring controller's selection,
 * paragraph-range, text-change and state streams. Each text change restarts a debounce timer; when
 * it fires with the caret at the paragraph end, a trigger is sent under a fresh correlation id and
 * loading dots appear with a timeout. A suggested state carrying that id shows the hint and
 * registers the apply hotkey, and applying shows a check mark for a while. Shared fields hold the
 * latest text, range, selection, state and correlation id, and Start must run before the streams
 * drive anything.
 */
#nullable disable
using Elvera.Common.Abstractions;
using Elvera.Common.Batteries.Text;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Attachment.IntegrationPerformanceMetrics;
using Elvera.Desktop.Attachment.Settings;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Controllers.TouchTypist.Providers;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Application.View.TouchTypist;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.TextChecking;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Enums;
using Elvera.Domain.TextChecking.TouchTypist;
using Elvera.Env.Keyboard;
using Elvera.Services.Auth.Data;
using Elvera.Utils;
using Elvera.Utils.Dispatching;
using Elvera.Utils.Disposable;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Elvera.Desktop.Main.Controllers.TouchTypist;

/// <summary>
/// Owns its timers and subscriptions; Stop and Dispose both cancel pending work and hide the
/// overlay before releasing the subscriptions.
/// </summary>
public class TouchTypistControllerOld : ITouchTypistControllerOld, IDisposable
  {
    private static readonly ILogger _logger = LoggingManager.GetLogger<TouchTypistControllerOld>();
    private IDispatcher _dispatcher;
    private IFeatureAvailabilityProvider _featureAvailabilityProvider;
    private IBusinessMetricTracker _businessMetricTracker;
    private IDateTimeProvider _dateTimeProvider;
    private IHotkeyNotifier _hotkeyNotifier;
    private IKeyboardShortcutProvider _keyboardShortcutProvider;
    private TouchTypistHintViewModel _hintViewModel;
    private const int _startDelay = 1000;
    private const int _startDelayReduced = 500;
    private const int _showSuccessDuration = 3000;
    private const int _extendedHintDelay = 4000;
    private const int _extendedHintHideTimerDelay = 4000;
    private const int _loadingTimeoutDelay = 5000;
    /// <summary>
    /// Holds the stream subscriptions and event unhooks added by Start; Stop clears it and Dispose
    /// disposes it.
    /// </summary>
    private readonly CompositeDisposableX _subs;
    /// <summary>
    /// Debounces typing: each text change cancels it and reschedules StartTouchTypist, so only a
    /// pause in typing triggers a request.
    /// </summary>
    private readonly DelayedExecution _stalingTimer;
    /// <summary>
    /// Hides the success check mark after it has been shown; StopInternal cancels it.
    /// </summary>
    private readonly DelayedExecution _checkTimer;
    /// <summary>
    /// Schedules the switch to the extended hint and, for one onboarding variant, the later
    /// collapse back to the short hint.
    /// </summary>
    private readonly DelayedExecution _extendedHintTimer;
    /// <summary>
    /// Stops everything if no suggestion arrives within the delay after the loading dots appear.
    /// </summary>
    private readonly DelayedExecution _loadingTimeoutTimer;
    private TouchTypistTimingsCollector _timingsCollector;
    private SoftOnboardingProvider _softOnboardingProvider;
    /// <summary>
    /// Latest paragraph range from the wiring controller; None until the first value arrives, which
    /// defers scheduling.
    /// </summary>
    private Option<Range> _currentParagraphRange;
    private Option<Range> _currentSelection;
    /// <summary>
    /// Set only by Start; while None, every call that goes through the wiring controller does
    /// nothing.
    /// </summary>
    private Option<ITouchTypistWiringControllerOld> _touchTypistWiringController;
    private Option<IIntegrationPerformanceMetricTracker> _metricTracker;
    private IHighlightsProvider _highlightsProvider;
    private Lazy<Scale> _scale;
    /// <summary>
    /// Id of the latest trigger; only a suggested state with the same id is shown, and StopInternal
    /// resets it to None.
    /// </summary>
    private Option<string> _correlationId;
    /// <summary>
    /// True once the current suggestion was applied, so the next text change does not report it as
    /// skipped.
    /// </summary>
    private bool _wasApplied;
    /// <summary>
    /// Set when text changed before any paragraph range was known, so CurrentTextRangeChanged can
    /// replay the schedule.
    /// </summary>
    private bool _hasPendingSchedule;
    /// <summary>
    /// Latest text seen from the editor; GetDelay reads it and the deferred schedule replays it.
    /// </summary>
    private VersionableText _currentText;
    private IFluidWindow _fluidWindow;
    /// <summary>
    /// Latest state from the wiring controller; the hotkey path and the skip check test whether it
    /// is a suggested state.
    /// </summary>
    private TouchTypistState _currentTouchTypistState;

    /// <summary>
    /// Only stores dependencies and creates the timers; nothing is subscribed until Start runs.
    /// </summary>
    public TouchTypistControllerOld(
      ITaskRunner taskRunner,
      IDispatcher dispatcher,
      IFeatureAvailabilityProvider featureAvailabilityProvider,
      IBusinessMetricTracker businessMetricTracker,
      IDateTimeProvider dateTimeProvider,
      IHotkeyNotifier hotkeyNotifier,
      IKeyboardShortcutProvider keyboardShortcutProvider,
      TouchTypistHintViewModel touchTypistHintViewModel)
    {

        this._dispatcher = dispatcher;
        this._featureAvailabilityProvider = featureAvailabilityProvider;
        this._businessMetricTracker = businessMetricTracker;
        this._dateTimeProvider = dateTimeProvider;
        this._hotkeyNotifier = hotkeyNotifier;
        this._keyboardShortcutProvider = keyboardShortcutProvider;
        this._hintViewModel = touchTypistHintViewModel;
        this._subs = new CompositeDisposableX();
        this._stalingTimer = new DelayedExecution(taskRunner);
        this._checkTimer = new DelayedExecution(taskRunner);
        this._extendedHintTimer = new DelayedExecution(taskRunner);
        this._loadingTimeoutTimer = new DelayedExecution(taskRunner);
        this._timingsCollector = new TouchTypistTimingsCollector();
        this._currentParagraphRange = Option<Range>.None;
        this._currentSelection = Option<Range>.None;
        this._currentTouchTypistState = new TouchTypistIdleState();
    }

    /// <summary>
    /// Wires the controller to one editor: stores the per-editor dependencies, then subscribes only
    /// if TouchTypistAllowed passes. A null wiring controller returns before any field changes.
    /// When the gate fails, the fields are still set, but no events or streams are hooked.
    /// </summary>
    public void Start(
      ITouchTypistWiringControllerOld touchTypistWiringController,
      IIntegrationPerformanceMetricTracker metricTracker,
      IHighlightsProvider highlightsProvider,
      IElementInfo contextElementInfo,
      Lazy<Scale> windowScale,
      AuthStatus authManagerAuthStatus,
      ITouchTypistSettingsProvider touchTypistSettingsProvider,
      IFluidWindow fluidWindow)
    {
        if (touchTypistWiringController == null)
            return;
        this._touchTypistWiringController = Prelude.Some<ITouchTypistWiringControllerOld>(touchTypistWiringController);
        this._highlightsProvider = highlightsProvider;
        this._scale = windowScale;
        // Clears engagement left over from a previous editor so the extended hint can show again.
        this._hintViewModel.UserEngaged = false;
        this._metricTracker = Prelude.Some<IIntegrationPerformanceMetricTracker>(metricTracker);
        this._fluidWindow = fluidWindow;
        // A fresh collector per Start keeps timings from a previous editor out of this editor's
        // reports.
        this._timingsCollector = new TouchTypistTimingsCollector();
        this._softOnboardingProvider = new SoftOnboardingProvider(touchTypistSettingsProvider, this._dateTimeProvider);
        if (!TouchTypistControllerOld.TouchTypistAllowed(this._featureAvailabilityProvider, contextElementInfo, authManagerAuthStatus, touchTypistSettingsProvider))
            return;
        // Hint position follows the highlight rectangles and is recomputed when the mouse enters
        // or leaves the hint.
        this._highlightsProvider.HighlightsChanged += new Elvera.Common.Batteries.Events.Event(this.RepositionHint);
        this._fluidWindow.TouchTypistHintMouseEnter += new Action(this.FluidWindowOnTouchTypistHintChanged);
        this._fluidWindow.TouchTypistHintMouseLeave += new Action(this.FluidWindowOnTouchTypistHintChanged);
        // Each unhook is stored in _subs so Stop or Dispose detaches the handlers added above.
        this._subs.Add(Disposable.Create((Action) (() => this._highlightsProvider.HighlightsChanged -= new Elvera.Common.Batteries.Events.Event(this.RepositionHint))));
        this._subs.Add(Disposable.Create((Action) (() => this._fluidWindow.TouchTypistHintMouseEnter -= new Action(this.FluidWindowOnTouchTypistHintChanged))));
        this._subs.Add(Disposable.Create((Action) (() => this._fluidWindow.TouchTypistHintMouseLeave -= new Action(this.FluidWindowOnTouchTypistHintChanged))));
        // The option was just set to Some, so this body runs once with the new controller.
        this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (touchTypistWiringControllerInternal =>
    {
      try
      {
        this._subs.Add(touchTypistWiringControllerInternal.EditorSelection.SubscribeX<Range>(new Action<Range>(this.OnSelectionChanged)));
        this._subs.Add(((IObservable<Option<Range>>) touchTypistWiringControllerInternal.CurrentParagraphRange).SubscribeX<Option<Range>>(new Action<Option<Range>>(this.CurrentTextRangeChanged)));
        this._subs.Add(((IObservable<VersionableText>) touchTypistWiringControllerInternal.EditingTextChanges).SubscribeX<VersionableText>(new Action<VersionableText>(this.ScheduleStartingTouchTypist)));
        // TouchTypistStateChanged returns an optional disposable per state; Use and SwitchX turn
        // those into one subscription kept in _subs.
        this._subs.Add(((IObservable<TouchTypistState>) touchTypistWiringControllerInternal.TouchTypistState).Use<TouchTypistState>(new Func<TouchTypistState, Option<IDisposable>>(this.TouchTypistStateChanged)).SwitchX<Unit>().SubscribeX<Unit>());
        TouchTypistControllerOld._logger.DebugTagged((IEnumerable<LoggerTag>) new LoggerTag[1]
        {
          LoggerTag.fluidTouchTypist
        }, "Started touch typist subscription", (IReadOnlyDictionary<string, string>) new System.Collections.Generic.Dictionary<string, string>());
      }
      catch (Exception ex)
      {
        // On a failed subscription the overlay is hidden and timers cancelled; subscriptions added
        // before the failure stay in _subs until Stop or Dispose.
        this.StopInternal();
        TouchTypistControllerOld._logger.DebugTagged((IEnumerable<LoggerTag>) new LoggerTag[1]
        {
          LoggerTag.fluidTouchTypist
        }, "Failed to subscribe to touch typist wiring controller", (IReadOnlyDictionary<string, string>) new System.Collections.Generic.Dictionary<string, string>()
        {

            {
            "Exception",
            ex.ToString()
            }
        });
      }
    }));
  }

    /// <summary>
    /// Clearing _subs after StopInternal unhooks the events and streams, so Start can wire a new
    /// editor afterwards.
    /// </summary>
    public void Stop()
    {
        this.StopInternal();
        this._subs.Clear();
        TouchTypistControllerOld._logger.DebugTagged((IEnumerable<LoggerTag>) new LoggerTag[1]
        {
          LoggerTag.fluidTouchTypist
        }, "Stop: Stop touch typist controller due to settings change.", (IReadOnlyDictionary<string, string>) new System.Collections.Generic.Dictionary<string, string>());
    }

    /// <summary>
    /// StartApply runs first so the apply-triggered timing and metrics are recorded before the
    /// asynchronous apply starts. The apply is not awaited; ApplyAlertEnded runs when it completes,
    /// whether the result is an error string or success.
    /// </summary>
    public void ApplyPreview(TouchTypistPreview preview)
    {
        this.StartApply(preview.ToRange().Length, ApplyChangesSource.TouchTypistSinglePreview);
        this.ReportIndividualPreviewApplyFeedback(preview.Id);
        TaskUtils.DontAwait(this._touchTypistWiringController.MapAsync<ITouchTypistWiringControllerOld, Either<string, Unit>>((Func<ITouchTypistWiringControllerOld, Task<Either<string, Unit>>>) (controller => controller.ApplyPreview(preview))).Iter((Action<Either<string, Unit>>) (_ => this._metricTracker.Iter((Action<IIntegrationPerformanceMetricTracker>) (mt => mt.ApplyAlertEnded())))));
    }

    public void ReportPreviewLook(TouchTypistPreview preview)
    {
        this.ReportIndividualPreviewLookFeedback(preview.Id);
    }

    /// <summary>
    /// Feedback is sent before the dismissal so it is reported even if the dismissal changes state.
    /// </summary>
    public void DismissPreview(TouchTypistPreview preview)
    {
        this.ReportIndividualPreviewDismissFeedback(preview.Id);
        this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (controller => controller.DismissPreview(preview)));
    }

    /// <summary>
    /// Same sequence as ApplyPreview, but the length comes from the reversion range and the revert
    /// id is reported.
    /// </summary>
    public void ApplyReversion(TouchTypistRevert reversion)
    {
        this.StartApply(reversion.ToRange().Length, ApplyChangesSource.TouchTypistReversion);
        this.ReportRevertFeedback(reversion.Id.Value);
        TaskUtils.DontAwait(this._touchTypistWiringController.MapAsync<ITouchTypistWiringControllerOld, Either<string, Unit>>((Func<ITouchTypistWiringControllerOld, Task<Either<string, Unit>>>) (controller => controller.ApplyReversion(reversion))).Iter((Action<Either<string, Unit>>) (_ => this._metricTracker.Iter((Action<IIntegrationPerformanceMetricTracker>) (mt => mt.ApplyAlertEnded())))));
    }

    public void ReportReversionLook(TouchTypistRevert reversion)
    {
        this.ReportRevertLookFeedback(reversion.Id.Value);
    }

    /// <summary>
    /// Disposes _subs rather than clearing it, so the controller is not meant to be started again.
    /// </summary>
    public void Dispose()
    {
        this.StopInternal();
        this._subs.Dispose();
        GC.SuppressFinalize(this);
        TouchTypistControllerOld._logger.DebugTagged((IEnumerable<LoggerTag>) new LoggerTag[1]
        {
      LoggerTag.fluidTouchTypist
        }, "Disposed touch typist controller", (IReadOnlyDictionary<string, string>) new System.Collections.Generic.Dictionary<string, string>());
    }

    /// <summary>
    /// All conditions must hold: authorized, setting enabled, ghost protocol off, and at least one
    /// gate or experiment enabled.
    /// </summary>
    private static bool TouchTypistAllowed(
      IFeatureAvailabilityProvider featureAvailabilityProvider,
      IElementInfo contextElementInfo,
      AuthStatus authManagerAuthStatus,
      ITouchTypistSettingsProvider touchTypistSettingsProvider)
    {
        return authManagerAuthStatus == AuthStatus.Authorized && touchTypistSettingsProvider.IsTouchTypistEnabled && !featureAvailabilityProvider.IsGhostProtocolEnabled && (featureAvailabilityProvider.IsAnyTouchTypistGateEnabled || featureAvailabilityProvider.IsAnyTouchTypistExperimentEnabled);
    }

    /// <summary>
    /// The state is stored before dispatch so later hotkey and text-change handling see it. Idle
    /// stops everything. A suggested state is processed once, then its preview count is watched so
    /// the hint counter follows it and the hint hides when the count drops to zero.
    /// </summary>
    private Option<IDisposable> TouchTypistStateChanged(TouchTypistState state)
    {
        this._currentTouchTypistState = state;
        switch (state)
        {
            case TouchTypistIdleState _:
                this.StopInternal();
                return Option<IDisposable>.None;
            case TouchTypistSuggestedState suggestedState:
                this.TouchTypistReceived(suggestedState);
                return Prelude.Some<IDisposable>(suggestedState.PreviewsCount.SubscribeX<uint>((Action<uint>) (previewsCount =>
                {
                    this.UpdateExtendedHintCounter(previewsCount);
                    if (previewsCount == 0U)
                        this.HideHint();
                })));
            default:
                return Option<IDisposable>.None;
        }
    }

    /// <summary>
    /// Places the hint under the lowest rectangle of each highlight whose range source is a
    /// touch-typist scope. Within one highlight, rectangles are ordered by Y descending and then X
    /// ascending, and the first is taken: the leftmost rectangle on the bottom line. Several
    /// matching highlights each queue an update, so the location is set once per highlight.
    /// </summary>
    private void RepositionHint()
    {
        IEnumerable<Rect> lowestRects = this._highlightsProvider.Highlights.SelectMany<KeyValuePair<string, IEnumerable<HighlightDetails>>, HighlightDetails>((Func<KeyValuePair<string, IEnumerable<HighlightDetails>>, IEnumerable<HighlightDetails>>) (highlight => highlight.Value)).Choose<HighlightDetails, IReadOnlyList<Rect>>((Func<HighlightDetails, Option<IReadOnlyList<Rect>>>) (detail => detail.RangeSource is TouchTypistTextScopeSource ? Prelude.Some<IReadOnlyList<Rect>>(detail.Rects) : Option<IReadOnlyList<Rect>>.None)).SelectMany<IReadOnlyList<Rect>, Rect>((Func<IReadOnlyList<Rect>, IEnumerable<Rect>>) (rects => (IEnumerable<Rect>) rects.OrderByDescending<Rect, double>((Func<Rect, double>) (r => r.Y)).ThenBy<Rect, double>((Func<Rect, double>) (r => r.X)).HeadOrNone()));
        lowestRects.Iter((Action<Rect>) (left => this._dispatcher.InvokeAsync((Action) (() =>
        {
            // The extended hint is wider, so it is shifted further left: 144 units instead of 15,
            // scaled by the window's X scale. Example at scale 1 with the short hint: rect X 100,
            // width 50, visible-bounds left 20 gives 100 + 50 - 15 - 20 = 115.
            double horizontalOffset = (this._hintViewModel.IsExtendedHint ? 144.0 : 15.0) * this._scale.Value.X;
            double verticalOffset = 2.0 * this._scale.Value.Y;
            System.Windows.Point point = new System.Windows.Point()
            {
                X = left.X + left.Width - horizontalOffset - this._highlightsProvider.VisibleBounds.Left,
                Y = left.Y + left.Height + verticalOffset - this._highlightsProvider.VisibleBounds.Top
            };
            // The point is relative to the visible bounds in screen units and converted to window
            // units with the same scale.
            this._hintViewModel.Location = this._scale.Value.ConvertFromScreen(point);
        }))));
    }

    /// <summary>
    /// Cancels the pending start and the extended-hint switch, hides hint and dots, and drops the
    /// hotkey. The check and loading-timeout timers are left alone; StopInternal cancels those.
    /// </summary>
    private void CancelScheduledProcessing()
    {
        this._stalingTimer?.CancelScheduled();
        this._extendedHintTimer?.CancelScheduled();
        this.HideHint();
        this.HideLoadingDots();
        this._hotkeyNotifier.RemoveHotkey(this._keyboardShortcutProvider.TouchTypistApplyShortcut, new Action(this.OnTouchTypistApplyShortcutHotkey));
    }

    /// <summary>
    /// Runs on every text change. Cancelling the staling timer first makes it a debounce: only the
    /// last change in a burst leads to StartTouchTypist. Errors are logged so one bad change does
    /// not break the stream subscription.
    /// </summary>
    private void ScheduleStartingTouchTypist(VersionableText text)
    {
        try
        {
            this._currentText = text;
            this._stalingTimer.CancelScheduled();
            // Text at revision version 0 or 1 is stored but never schedules a request.
            if (this._currentText.Revision.Version <= 1U)
                return;
            // Typing while a suggestion is shown means the user moved on; it is reported as
            // skipped unless it was applied, and the hint and hotkey are cleared.
            if (this._currentTouchTypistState is TouchTypistSuggestedState)
            {
                if (!this._wasApplied)
                {
                    this._timingsCollector.Skipped();
                    this.ReportSkippedFeedback();
                }
                this.CancelScheduledProcessing();
            }
            // Without a paragraph range the delay cannot be computed, so the request is deferred
            // until CurrentTextRangeChanged delivers one.
            this._currentParagraphRange.Match(new Action<Range>(_ =>
           {
               this.HideTouchTypistOverlay();
               this._timingsCollector.WritingStopped();
               TaskUtils.DontAwait(this._stalingTimer.ScheduleExecution(new Action(this.StartTouchTypist), this.GetDelay()));
           }), (Action) (() => this._hasPendingSchedule = true));
        }
        catch (Exception ex)
        {
            TouchTypistControllerOld._logger.DebugTagged((IEnumerable<LoggerTag>) new LoggerTag[1]
            {
          LoggerTag.fluidTouchTypist
            }, "ScheduleStartingTouchTypist: Failed to schedule starting touch typist message", (IReadOnlyDictionary<string, string>) new System.Collections.Generic.Dictionary<string, string>()
        {
                {
                "Exception",
                ex.ToString()
                }
            });
        }
    }

    /// <summary>
    /// Returns 500 ms when the character just before the paragraph end counts as a word end, else
    /// 1000 ms. Text of two characters or fewer, a range ending past the text, or no range all give
    /// 1000. Example: range end 12 checks the character at index 11.
    /// </summary>
    private int GetDelay()
    {
        return this._currentParagraphRange.Map<int>((Func<Range, int>)(range =>
       {
           if (this._currentText.Value.Length > 2 && range.End <= this._currentText.Value.Length)
           {
               int end = range.End;
               string str = this._currentText.Value;
               int index = end - 1;
               if (str[index].IsWordEnd())
                   return 500;
           }
           return 1000;
       })).IfNone(1000);
    }

    /// <summary>
    /// Fires after the typing pause. It requests a suggestion only when selection and paragraph are
    /// both known, the paragraph is not empty, the selection intersects it and ends where it ends.
    /// A new GUID correlation id is stored before sending, so only the answer to this trigger is
    /// shown.
    /// </summary>
    private void StartTouchTypist()
    {
        if (this._currentSelection.IsNone || this._currentParagraphRange.IsNone)
            return;
        this._currentSelection.Iter((Action<Range>)(selection => this._currentParagraphRange.Where((Func<Range, bool>)(textRange => !textRange.IsEmpty)).Iter((Action<Range>)(textRange =>
  {
    if (selection.Intersection(textRange).IsNone || !this.SelectionIsAtTheEndOfTheParagraph(selection, textRange))
      return;
    this._timingsCollector.Triggered();
    string correlationId = Guid.NewGuid().ToString();
    this._correlationId = Prelude.Some<string>(correlationId);
    this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (controller => controller.SendTriggerMessage(correlationId, textRange)));
    // Showing the overlay resets its parts; the loading dots also start the loading timeout.
    this.ShowTouchTypistOverlay();
    this.ShowLoadingDots();
  }))));
    }

    /// <summary>
    /// Only the end positions are compared, so a non-empty selection ending at the paragraph end
    /// also qualifies.
    /// </summary>
    private bool SelectionIsAtTheEndOfTheParagraph(Range selection, Range textRange)
    {
        return selection.End == textRange.End;
    }

    /// <summary>
    /// Keeps only the latest selection; it is never reset to None after construction.
    /// </summary>
    private void OnSelectionChanged(Range range) => this._currentSelection = Prelude.Some<Range>(range);

    /// <summary>
    /// The hotkey callback is marshalled to the dispatcher and uses the paragraph range current at
    /// that moment; with no range nothing happens.
    /// </summary>
    private void OnTouchTypistApplyShortcutHotkey()
    {
        this._dispatcher.InvokeAsync((Action)(() => this._currentParagraphRange.Iter((Action<Range>)(this.HotkeyApply))));
    }

    /// <summary>
    /// Applies the whole suggestion for the paragraph. Does nothing unless the latest state is a
    /// suggested state. The hotkey is removed first, so repeated presses during the asynchronous
    /// apply do nothing.
    /// </summary>
    private void HotkeyApply(Range textRange)
    {
        if (!(this._currentTouchTypistState is TouchTypistSuggestedState touchTypist))
            return;
        this._hotkeyNotifier.RemoveHotkey(this._keyboardShortcutProvider.TouchTypistApplyShortcut, new Action(this.OnTouchTypistApplyShortcutHotkey));
        this.StartApply(touchTypist.ReplacementText.Value.Length, ApplyChangesSource.TouchTypistFromHotkey);
        // StartApply has just recorded the apply trigger, so the timing pair this report looks for
        // is already collected.
        this.ReportApplyFeedback();
        TaskUtils.DontAwait(this._touchTypistWiringController.MapAsync<ITouchTypistWiringControllerOld, bool>((Func<ITouchTypistWiringControllerOld, Task<bool>>)(controller =>
      {
          // The hint hides before the apply starts; on failure it is shown again below.
          this.HideHint();
          return controller.ApplyText(textRange);
      })).Iter((Action<bool>)(success =>
      {
          this._metricTracker.Iter((Action<IIntegrationPerformanceMetricTracker>)(mt => mt.ApplyAlertEnded()));
          // On failure the hotkey and hint are restored so the user can retry; onboarding records
          // the hotkey use either way.
          if (success)
              this.ShowSuccessState();
          else
          {
              this._hotkeyNotifier.AddHotkey(this._keyboardShortcutProvider.TouchTypistApplyShortcut, new Action(this.OnTouchTypistApplyShortcutHotkey));
              this.ShowHint();
          }
          this._softOnboardingProvider.MarkHotkeyApplied();
      })));
    }

    /// <summary>
    /// Cuts the collected timings and sends one Applied message from the hint location with the
    /// first hint-shown to apply-triggered interval. Nothing is sent when no such pair exists.
    /// </summary>
    private void ReportApplyFeedback()
    {
        this._timingsCollector.CutTimings().Find<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>((Func<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration), bool>)(timing => timing.Current == TouchTypistEvent.HintShown && timing.Next == TouchTypistEvent.ApplyTriggered)).Iter((Action<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>)(timing => this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>)(controller => controller.SendActionMessage(TouchTypistActionType.Applied, null, null, TouchTypistActionLocation.Hint, null, new List<TouchTypistEventTiming>(1)
      {
        new TouchTypistEventTiming(timing.Current, timing.Next, (float) timing.Duration.TotalSeconds)
      })))));
    }

    /// <summary>
    /// Preview reports pass the preview id in the third argument and an empty timing list.
    /// </summary>
    private void ReportIndividualPreviewApplyFeedback(int previewId)
    {
        this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (controller => controller.SendActionMessage(TouchTypistActionType.AppliedPreview, null, previewId, null, null, new List<TouchTypistEventTiming>())));
    }

    private void ReportIndividualPreviewLookFeedback(int previewId)
    {
        this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (controller => controller.SendActionMessage(TouchTypistActionType.LookedPreview, null, previewId, null, null, new List<TouchTypistEventTiming>())));
    }

    private void ReportIndividualPreviewDismissFeedback(int previewId)
    {
        this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (controller => controller.SendActionMessage(TouchTypistActionType.RejectedPreview, null, previewId, null, null, new List<TouchTypistEventTiming>())));
    }

    /// <summary>
    /// Revert reports pass the id in the second argument; only the applied revert names a location.
    /// </summary>
    private void ReportRevertFeedback(int revertId)
    {
        this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (controller => controller.SendActionMessage(TouchTypistActionType.AppliedRevert, revertId, null, TouchTypistActionLocation.Preview, null, new List<TouchTypistEventTiming>())));
    }

    private void ReportRevertLookFeedback(int revertId)
    {
        this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (controller => controller.SendActionMessage(TouchTypistActionType.LookedRevert, revertId, null, null, null, new List<TouchTypistEventTiming>())));
    }

    /// <summary>
    /// Cuts the timings and keeps the writing-stopped to triggered and triggered to hint-shown
    /// intervals. CondExt.Apply wraps the filtered sequence in a one-element array, so one
    /// Impression message carries all kept intervals, converted to float seconds: 1500 ms becomes
    /// 1.5.
    /// </summary>
    private void ReportShownFeedback()
    {
        CondExt.Apply<IEnumerable<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>, IEnumerable<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>[]>(this._timingsCollector.CutTimings().Where<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>((Func<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration), bool>) (timing => (timing.Current == TouchTypistEvent.WritingStopped && timing.Next == TouchTypistEvent.Triggered) || (timing.Current == TouchTypistEvent.Triggered && timing.Next == TouchTypistEvent.HintShown))), (Func<IEnumerable<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>, IEnumerable<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>[]>) (timings => new IEnumerable<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>[1]
      {
        timings
      })).Iter<IEnumerable<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>>((Action<IEnumerable<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>>) (timings => this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>) (controller => controller.SendActionMessage(TouchTypistActionType.Impression, null, null, null, null, timings.Select<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration), TouchTypistEventTiming>((Func<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration), TouchTypistEventTiming>) (timing => new TouchTypistEventTiming(timing.Current, timing.Next, (float) timing.Duration.TotalSeconds))).ToList<TouchTypistEventTiming>())))));
    }

    /// <summary>
    /// Called right after the collector records the skip; sends the first hint-shown to hint-hidden
    /// interval, or nothing if none is found.
    /// </summary>
    private void ReportSkippedFeedback()
    {
        this._timingsCollector.CutTimings().Find<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>((Func<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration), bool>)(timing => timing.Current == TouchTypistEvent.HintShown && timing.Next == TouchTypistEvent.HintHidden)).Iter((Action<(TouchTypistEvent Current, TouchTypistEvent Next, TimeSpan Duration)>)(timing => this._touchTypistWiringController.Iter((Action<ITouchTypistWiringControllerOld>)(controller => controller.SendActionMessage(TouchTypistActionType.Skipped, null, null, null, null, new List<TouchTypistEventTiming>(1)
      {
        new TouchTypistEventTiming(timing.Current, timing.Next, (float) timing.Duration.TotalSeconds)
      })))));
    }

    /// <summary>
    /// The check mark stays for 3000 ms; StopInternal cancels the timer and HideTouchTypistOverlay
    /// hides the check.
    /// </summary>
    private void ShowSuccessState()
    {
        this.HideHint();
        this.ShowCheck();
        TaskUtils.DontAwait(this._checkTimer.ScheduleExecution(new Action(this.HideSuccessState), 3000));
    }

    private void HideSuccessState()
    {
        this.HideCheck();
    }

    /// <summary>
    /// Shared start of every apply path. Setting _wasApplied keeps the following text change from
    /// reporting a skip, and cancelling the staling timer stops a pending request from firing
    /// during the apply.
    /// </summary>
    private void StartApply(int replaceRangeLength, ApplyChangesSource source)
    {
        this._wasApplied = true;
        this._timingsCollector.ApplyTriggered();
        this._metricTracker.Iter((Action<IIntegrationPerformanceMetricTracker>) (mt => mt.ApplyAlertStarted()));
        this._businessMetricTracker.SessionMetrics.TrackApplyStart(replaceRangeLength, source, Option<string>.None);
        this._stalingTimer.CancelScheduled();
    }

    /// <summary>
    /// When a text change was deferred for lack of a range, the first range is stored before
    /// replaying the schedule so the replay can compute its delay. If the new value is None, the
    /// replay sets the pending flag again. The final assignment covers the ordinary case.
    /// </summary>
    private void CurrentTextRangeChanged(Option<Range> currentParagraphRange)
    {
        if (this._currentParagraphRange.IsNone && this._hasPendingSchedule)
        {
            this._currentParagraphRange = currentParagraphRange;
            this._hasPendingSchedule = false;
            this.ScheduleStartingTouchTypist(this._currentText);
        }
        this._currentParagraphRange = currentParagraphRange;
    }

    /// <summary>
    /// The loading timeout is cancelled before the correlation check, so it is cancelled even when
    /// the state belongs to an older trigger and is ignored. After StopInternal the stored id is
    /// None and no id with a value matches.
    /// </summary>
    private void TouchTypistReceived(TouchTypistSuggestedState touchTypistData)
    {
        this._loadingTimeoutTimer?.CancelScheduled();
        if (this._correlationId != (Option<string>) touchTypistData.CorrelationId.Value)
            return;
        // An empty suggestion only ends the loading animation; no hint, hotkey or impression
        // follows.
        if (touchTypistData.PreviewsCount.Value == 0U)
        {
            this.HideLoadingDots();
        }
        else
        {
            // A new suggestion resets the applied flag and records hint-shown before the
            // impression report, so that report can find its triggered to hint-shown interval.
            this._wasApplied = false;
            this._timingsCollector.HintShown();
            this.UpdateExtendedHintCounter(touchTypistData.PreviewsCount.Value);
            this.ReportShownFeedback();
            this.HideLoadingDots();
            this.ShowHint();
        }
    }

    /// <summary>
    /// Sub-parts are cleared before the container is shown so a check or hint from the last request
    /// does not reappear.
    /// </summary>
    private void ShowTouchTypistOverlay()
    {
        this._hintViewModel.IsCheckVisible = false;
        this._hintViewModel.IsLoadingAnimationVisible = false;
        this._hintViewModel.IsHintVisible = false;
        this._hintViewModel.IsVisible = true;
    }

    /// <summary>
    /// Also removes the hotkey, so the shortcut does nothing while the overlay is hidden.
    /// </summary>
    private void HideTouchTypistOverlay()
    {
        this._hintViewModel.IsVisible = false;
        this._hotkeyNotifier.RemoveHotkey(this._keyboardShortcutProvider.TouchTypistApplyShortcut, new Action(this.OnTouchTypistApplyShortcutHotkey));
        this.HideHint();
        this.HideCheck();
        this.HideLoadingDots();
    }

    /// <summary>
    /// Runs only while the hint is visible and not yet engaged; setting UserEngaged makes later
    /// calls do nothing until HideHint resets it. The hint is repositioned because the extended
    /// hint uses the larger offset.
    /// </summary>
    private void ShowExtendedHintIfNoEngagement()
    {
        if (!this._hintViewModel.IsHintVisible || this._hintViewModel.UserEngaged)
            return;
        this._hintViewModel.UserEngaged = true;
        this._hintViewModel.IsExtendedHint = true;
        this.RepositionHint();
    }

    /// <summary>
    /// Registers the apply hotkey and schedules the extended hint after 4000 ms. The two extended
    /// onboarding variants show it at once; since UserEngaged is then set, the scheduled switch
    /// does nothing if it runs. The collapse variant shrinks the hint again after 4000 ms on the
    /// dispatcher.
    /// </summary>
    private void ShowHint()
    {
        this._hintViewModel.IsVisible = true;
        this._hintViewModel.IsHintVisible = true;
        this._hotkeyNotifier.AddHotkey(this._keyboardShortcutProvider.TouchTypistApplyShortcut, new Action(this.OnTouchTypistApplyShortcutHotkey));
        TaskUtils.DontAwait(this._extendedHintTimer.ScheduleExecution(new Action(this.ShowExtendedHintIfNoEngagement), 4000));
        SoftOnboardingExperience softOnboardingExperience = this._softOnboardingProvider.ProvideExperience();
        if (softOnboardingExperience != SoftOnboardingExperience.ExtendedTooltipNoCollapse && softOnboardingExperience != SoftOnboardingExperience.ExtendedTooltipWithCollapse)
            return;
        this.ShowExtendedHintIfNoEngagement();
        if (softOnboardingExperience != SoftOnboardingExperience.ExtendedTooltipWithCollapse)
            return;
        TaskUtils.DontAwait(this._extendedHintTimer.ScheduleExecution((Action) (() => this._dispatcher.InvokeAsync((Action) (() =>
    {
      this._hintViewModel.IsExtendedHint = false;
      this.RepositionHint();
    }))), 4000));
    }

    /// <summary>
    /// Resetting UserEngaged lets the next ShowHint switch to the extended hint again.
    /// </summary>
    private void HideHint()
    {
        this._hintViewModel.IsHintVisible = false;
        this._hintViewModel.IsExtendedHint = false;
        this._hintViewModel.UserEngaged = false;
    }

    /// <summary>
    /// Each call restarts the timeout, so only the latest request is timed.
    /// </summary>
    private void ShowLoadingDots()
    {
        this._hintViewModel.IsVisible = true;
        this._hintViewModel.IsLoadingAnimationVisible = true;
        this._loadingTimeoutTimer?.CancelScheduled();
        DelayedExecution loadingTimeoutTimer = this._loadingTimeoutTimer;
        if (loadingTimeoutTimer == null)
            return;
        TaskUtils.DontAwait(loadingTimeoutTimer.ScheduleExecution(new Action(this.TimeoutStop), 5000));
    }

    /// <summary>
    /// Full reset apart from subscriptions: cancels all timers, clears the correlation id so late
    /// responses are ignored, and hides the whole overlay.
    /// </summary>
    private void StopInternal()
    {
        this.CancelScheduledProcessing();
        this._checkTimer?.CancelScheduled();
        this._loadingTimeoutTimer?.CancelScheduled();
        this._correlationId = Option<string>.None;
        this.HideTouchTypistOverlay();
        TouchTypistControllerOld._logger.DebugTagged((IEnumerable<LoggerTag>) new LoggerTag[1]
        {
      LoggerTag.fluidTouchTypist
        }, "StopInternal: Stopped touch typist controller", (IReadOnlyDictionary<string, string>) new System.Collections.Generic.Dictionary<string, string>());
    }

    /// <summary>
    /// Runs when no suggestion arrived within the loading timeout.
    /// </summary>
    private void TimeoutStop()
    {
        this.StopInternal();
        TouchTypistControllerOld._logger.DebugTagged((IEnumerable<LoggerTag>) new LoggerTag[1]
        {
      LoggerTag.fluidTouchTypist
        }, "TimeoutStop: Stopped touch typist due to timeout", (IReadOnlyDictionary<string, string>) new System.Collections.Generic.Dictionary<string, string>());
    }

    private void HideLoadingDots()
    {
        this._hintViewModel.IsLoadingAnimationVisible = false;
    }

    private void ShowCheck()
    {
        this._hintViewModel.IsCheckVisible = true;
    }

    private void HideCheck()
    {
        this._hintViewModel.IsCheckVisible = false;
    }

    /// <summary>
    /// Mouse enter and leave both reposition the hint.
    /// </summary>
    private void FluidWindowOnTouchTypistHintChanged()
    {
        this.RepositionHint();
    }

    /// <summary>
    /// Keeps the hint's fix count equal to the number of previews.
    /// </summary>
    private void UpdateExtendedHintCounter(uint count)
    {
        this._hintViewModel.NumberOfFixes = count;
    }
  }
