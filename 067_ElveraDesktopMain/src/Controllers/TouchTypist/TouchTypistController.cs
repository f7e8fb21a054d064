using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;
using Elvera.Desktop.Main.Controllers.TouchTypist.Providers;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.QuillDelta;
using Elvera.Domain.TextChecking.TouchTypist;
using Elvera.Domain.TextChecking.TouchTypist.Enums;
using Elvera.Utils.Dispatching;
using Elvera.Utils.Disposable;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.Controllers.TouchTypist
{
    /// <summary>
    /// The touch typist of the attached field, over its facade: the loading dots while a rewrite
    /// is asked for, then the hint with the number of fixes, whose hotkey applies the rewrite. With
    /// the accessibility experience on, the hotkey first opens the two-stage review, and the rewrite
    /// is applied only once the user accepts it there; a screen reader hears when fixes are ready
    /// and when they were applied. The inline card over the hint shows the rewrite, applies it or
    /// puts it away.
    /// </summary>
    public class TouchTypistController : ITouchTypistController
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<TouchTypistController>();

        private const double HintWidth = 24;
        private const double HintHeight = 12;

        private readonly IDispatcher _dispatcher;
        private readonly IHotkeyNotifier _hotkeyNotifier;
        private readonly IKeyboardShortcutProvider _keyboardShortcutProvider;
        private readonly TouchTypistHintViewModel _hintViewModel;
        private readonly IFluidWindowViewModel _fluidWindowViewModel;
        private readonly ITouchTypistControllerSettings _settings;
        private readonly AccessibilityExperienceProvider _accessibilityExperienceProvider;
        private readonly ITwoStageReview _twoStageReview;
        private readonly TouchTypistTimingsCollector _timingsCollector = new TouchTypistTimingsCollector();
        private readonly DisposeBag _subs = new DisposeBag();
        private Option<ITouchTypistFacade> _facade = None;
        private TouchTypistState _currentState = new TouchTypistIdleState();
        private bool _isHotkeyAdded;

        public TouchTypistController(
            IDispatcher dispatcher,
            IHotkeyNotifier hotkeyNotifier,
            IKeyboardShortcutProvider keyboardShortcutProvider,
            TouchTypistHintViewModel hintViewModel,
            IFluidWindowViewModel fluidWindowViewModel,
            ITouchTypistControllerSettings settings,
            AccessibilityExperienceProvider accessibilityExperienceProvider,
            ITwoStageReview twoStageReview)
        {
            _dispatcher = dispatcher;
            _hotkeyNotifier = hotkeyNotifier;
            _keyboardShortcutProvider = keyboardShortcutProvider;
            _hintViewModel = hintViewModel;
            _fluidWindowViewModel = fluidWindowViewModel;
            _settings = settings;
            _accessibilityExperienceProvider = accessibilityExperienceProvider;
            _twoStageReview = twoStageReview;
        }

        public void Start(ITouchTypistFacade facade)
        {
            Stop();
            _facade = Some(facade);
            facade.Start();
            _subs.Add(facade.PreviewCount.Subscribe(count => _dispatcher.InvokeAsync(() => _hintViewModel.NumberOfFixes = count)));
            _subs.Add(facade.TouchTypistState.Subscribe(state => _dispatcher.InvokeAsync(() => OnStateChanged(state))));
        }

        public void Stop()
        {
            _subs.Clear();
            _facade.Iter(facade => facade.Stop());
            _facade = None;
            _currentState = new TouchTypistIdleState();
            HideOverlay();
        }

        public void Dispose()
        {
            Stop();
            _subs.Dispose();
            // Closes a review card still open; the review shows no card after this.
            _twoStageReview.Stop();
            _twoStageReview.Dispose();
        }

        public Option<TouchTypistPreview> Rewrite =>
            _currentState is TouchTypistSuggestedState suggested ? Some(RewriteOf(suggested)) : None;

        public void Apply() => OnApplyHotkey();

        public void Dismiss()
        {
            _timingsCollector.Skipped();
            ReportTimings(timings => new SkippedPayload(timings), TouchTypistEvent.SuggestionSkipped);
            HideOverlay();
        }

        /// <summary>
        /// The paragraph's text in the scope turned into the replacement, word by word.
        /// </summary>
        private static TouchTypistPreview RewriteOf(TouchTypistSuggestedState suggested)
        {
            var scope = suggested.ScopeOfReplacement;
            var original = suggested.CurrentParagraphText.Value.Substring(scope.Start, scope.Length);
            var replacement = suggested.ReplacementText.Value;
            var delta = new QuillDelta
            {
                Operations = Diff.CalculateTextDiff(original, replacement, isCleanUp: true)
                    .Select(operation => new QuillOperation(operation.Type switch
                    {
                        TextOperation.OperationType.Insert => QuillOperationType.Insert,
                        TextOperation.OperationType.Delete => QuillOperationType.Delete,
                        _ => QuillOperationType.Retain,
                    }, operation.Text))
                    .ToList(),
            };
            return new TouchTypistPreview(0, scope.Start, scope.End, replacement, delta, None, None);
        }

        private void OnStateChanged(TouchTypistState state)
        {
            _currentState = state;
            switch (state)
            {
                case TouchTypistTriggeredState:
                    _timingsCollector.Triggered();
                    ShowLoadingDots();
                    break;
                case TouchTypistSuggestedState:
                    ShowHint();
                    _accessibilityExperienceProvider.MarkSuggestionsAvailable(_facade.Map(facade => facade.PreviewCount.Value).IfNone(0u));
                    break;
                case TouchTypistIdleState:
                    HideOverlay();
                    break;
            }
        }

        private void OnApplyHotkey()
        {
            _dispatcher.InvokeAsync(() => ApplyAsync().DontAwait("touch typist apply"));
        }

        private async Task ApplyAsync()
        {
            if (_currentState is not TouchTypistSuggestedState suggested || _facade.IsNone)
            {
                return;
            }

            var facade = _facade.IfNoneUnsafe((ITouchTypistFacade)null);
            // A second press while this one runs must not apply again.
            RemoveHotkey();
            _timingsCollector.ApplyTriggered();
            if (_settings.IsAccessibilityExperienceEnabled
                && !_twoStageReview.Show(suggested.ReplacementText.Value, suggested.CurrentParagraphText.Value, suggested.ScopeOfReplacement))
            {
                AddHotkey();
                return;
            }

            ReportTimings(timings => new ApplyPayload(TouchTypistActionLocation.Hint, timings), TouchTypistEvent.ApplyTriggered);
            if (!await facade.ApplyText())
            {
                _logger.Warn("The field did not take the touch typist's rewrite");
                AddHotkey();
                return;
            }

            _hintViewModel.IsHintVisible = false;
            _hintViewModel.IsCheckVisible = true;
            _accessibilityExperienceProvider.MarkHotkeyApplied();
        }

        private void ShowLoadingDots()
        {
            _hintViewModel.IsHintVisible = false;
            _hintViewModel.IsCheckVisible = false;
            _hintViewModel.IsLoadingAnimationVisible = true;
            ShowOnOverlay();
        }

        private void ShowHint()
        {
            _hintViewModel.IsLoadingAnimationVisible = false;
            _hintViewModel.IsCheckVisible = false;
            _hintViewModel.IsHintVisible = true;
            ShowOnOverlay();
            AddHotkey();
            _timingsCollector.HintShown();
            ReportTimings(timings => new AppearedPayload(timings), TouchTypistEvent.HintShown);
        }

        /// <summary>
        /// The hint sits in the field's bottom right corner, inside the fluid window over the field.
        /// </summary>
        private void ShowOnOverlay()
        {
            var bounds = _fluidWindowViewModel.Bounds;
            _hintViewModel.Location = bounds.IsEmpty ? new Point() : new Point(Math.Max(0, bounds.Width - HintWidth), Math.Max(0, bounds.Height - HintHeight));
            _hintViewModel.SetRectangles(new[] { new Rect(_hintViewModel.Location, new Size(HintWidth, HintHeight)) });
            _hintViewModel.IsVisible = true;
            var groups = _fluidWindowViewModel.HighlightOverlayViewModel.Groups;
            if (!groups.Contains(_hintViewModel))
            {
                groups.Add(_hintViewModel);
            }
        }

        private void HideOverlay()
        {
            RemoveHotkey();
            _hintViewModel.IsVisible = false;
            _hintViewModel.IsHintVisible = false;
            _hintViewModel.IsLoadingAnimationVisible = false;
            _hintViewModel.IsCheckVisible = false;
            _fluidWindowViewModel.HighlightOverlayViewModel.Groups.Remove(_hintViewModel);
        }

        private void AddHotkey()
        {
            if (!_isHotkeyAdded)
            {
                _isHotkeyAdded = true;
                _hotkeyNotifier.AddHotkey(_keyboardShortcutProvider.TouchTypistApplyShortcut, OnApplyHotkey);
            }
        }

        private void RemoveHotkey()
        {
            if (_isHotkeyAdded)
            {
                _isHotkeyAdded = false;
                _hotkeyNotifier.RemoveHotkey(_keyboardShortcutProvider.TouchTypistApplyShortcut, OnApplyHotkey);
            }
        }

        /// <summary>
        /// Sends the timings of the steps that end with the given one.
        /// </summary>
        private void ReportTimings(Func<Seq<TouchTypistEventTiming>, TouchTypistActionPayload> payload, TouchTypistEvent endingWith)
        {
            var timings = toSeq(_timingsCollector.CutTimings()
                .Where(timing => timing.EventTo == endingWith)
                .Select(timing => new TouchTypistEventTiming(timing.EventFrom, timing.EventTo, (float)timing.Duration.TotalSeconds)));
            _facade.Iter(facade => facade.SendTouchTypistActionFeedback(payload(timings)));
        }
    }
}
