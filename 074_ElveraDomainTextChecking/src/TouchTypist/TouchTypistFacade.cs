/*
 * Drives an inline typing assistant for an editor. User edits to the text are paired with the
 * paragraph under the caret, and after a short delay a trigger for that range goes to
 * ITouchTypistService. The suggestions that come back carry a set of previews, which are
 * individual replacements, and a whole-scope replacement text; these are drawn as highlighted
 * ranges in the editor. Applying changes records reverts, which stay highlighted until later edits
 * age them out. A single state property moves between Idle, Scheduled, Triggered and Suggested,
 * and gates which suggestions are accepted. Start must run before anything is wired, Stop tears
 * the wiring down so Start can run again, and Dispose ends the object for good.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Alias;
using DynamicData.Binding;
using Elvera.Common.Abstractions;
using Elvera.Common.Batteries;
using Elvera.Common.Batteries.Text;
using Elvera.Common.Collections;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive;
using Elvera.Domain.Application.Attachment;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.QuillDelta;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Storage;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Utils;
using LanguageExt;
using LanguageExt.ClassInstances;
using static Elvera.Common.Parallel.SchedulerSets;
using static LanguageExt.Prelude;
using Range = Elvera.Common.Data.Range;
using Unit = LanguageExt.Unit;
using ApplyChangesStatus = Elvera.Utils.TextReplacementStatus;
using Array = System.Array;

namespace Elvera.Domain.TextChecking.TouchTypist
{
    /// <summary>
    /// Owns the preview, revert and scope-highlight caches that feed the editor's range rendering.
    /// It also owns the state machine that decides when to trigger the service and when to drop
    /// suggestions.
    /// </summary>
    internal class TouchTypistFacade : ITouchTypistFacade
    {
        private readonly Editor.IEditor               _editor;
        private readonly IEditingContext              _editingContext;
        private readonly ITouchTypistService          _service;
        private readonly IAthenaRangesPatcher         _athenaRangesPatcher;
        /// <summary>
        /// Holds the pending delayed start of a trigger. ScheduleStartingTouchTypist calls
        /// CancelScheduled before each new schedule, so a burst of keystrokes ends in one trigger
        /// for the last edit.
        /// </summary>
        private readonly DelayedExecution             _stalingTimer;
        /// <summary>
        /// Collects every subscription made in Start. Stop clears it, which disposes the contents
        /// but keeps the composite usable, so Start can wire everything again without doubling
        /// handlers.
        /// </summary>
        private readonly CompositeDisposable          _subs = new();
        private readonly IObservableProperty<VersionableText>                       _currentText;
        private readonly IDateTimeProvider                                          _dateTimeProvider;
        private readonly ICommonPersistentStorage                                   _commonPersistentStorage;
        /// <summary>
        /// Previews keyed by preview Id, each paired with the text revision it is valid for. That
        /// revision is the current one when the preview is added, or the one supplied by a rebase.
        /// </summary>
        private readonly SourceCache<(TouchTypistPreview Preview, TextRevision Revision), int>                         _previews = new(x => x.Preview.Id);
        /// <summary>
        /// Reverts for changes already applied, keyed by revert Id. IsOld and Generation are
        /// advanced by TextModifiedByUser, and an entry is dropped once Generation reaches 2.
        /// </summary>
        private readonly SourceCache<TouchTypistRevertState, TouchTypistRevertId>    _activeReverts = new(x => x.Reversion.Id);
        /// <summary>
        /// Only the single key in _scopeRangeHighlightKey is ever written, so this cache holds at
        /// most one entry: the highlight of the current paragraph scope.
        /// </summary>
        private readonly SourceCache<(int Start, int End, string Key), string>      _scopeRangeHighlight = new(x => x.Key);
        private readonly IObservableProperty<Option<Range>>                         _currentParagraphRange;
        private readonly IObservableProperty<string?>                                _currentParagraphText;
        private readonly ITouchTypistSettings         _touchTypistSettings;
        /// <summary>
        /// Starts Idle. Every transition to Idle also clears the previews and the scope highlight
        /// through StateChanged.
        /// </summary>
        private readonly ObservableProperty<TouchTypistState>                        _typistState = new(new TouchTypistIdleState());
        /// <summary>
        /// The full replacement text for _currentChangeRange as proposed by the latest suggestion.
        /// DismissPreview edits it so that a dismissed preview's fix is undone before ApplyText
        /// writes it.
        /// </summary>
        private readonly ObservableProperty<Option<string>>                                 _currentChangeText = new(None);
        /// <summary>
        /// Delay in milliseconds between a user edit and the trigger. GetDelay picks the shorter
        /// _startDelayReduced when the paragraph already ends on a word-end character.
        /// </summary>
        private const    int                          _startDelay = 1000;
        private const    int                          _startDelayReduced = 500;
        private const    string                       _scopeRangeHighlightKey = "touch-typist-text-scope";
        /// <summary>
        /// The two prefixes are combined with the project key in GetPersistenceKey. Start treats
        /// the presence of either stored entry as "do not run".
        /// </summary>
        private const    string                       _snoozeKeyPrefix = "snooze";
        private const    string                       _disabledKeyPrefix = "disable";
        /// <summary>
        /// Last selection seen by SelectionChanged. It stays None until the first selection
        /// arrives, and while it is None StartTouchTypist sends nothing.
        /// </summary>
        private          Option<Range>                _currentSelection;
        /// <summary>
        /// Paragraph count at the previous user edit. A change in this count is what ages the
        /// active reverts.
        /// </summary>
        private          int                          _previousNumberOfParagraphs;
        /// <summary>
        /// Target range for ApplyText. It is set from a suggestion's scope and moved by rebase
        /// renderables when the text shifts.
        /// </summary>
        private          Option<Range>                _currentChangeRange;
        /// <summary>
        /// Id of the last suggestion that had previews. Feedback is silently skipped until one
        /// arrives.
        /// </summary>
        private          Option<TouchTypistId>        _currentTouchTypist;
        /// <summary>
        /// Set only in partial-range trigger mode, after the service reports a partial send.
        /// StartTouchTypist then triggers on this range, trimmed to a word boundary, instead of the
        /// whole paragraph.
        /// </summary>
        private          Option<Range>                _partialTextRange;
        private          bool                         _isStarted;
        private          bool                         _isDisposed;
        private static readonly ILogger _logger = LoggingManager.GetLogger<TouchTypistFacade>();

        public TouchTypistFacade(Editor.IEditor editor,
                                 IEditingContext editingContext,
                                 ITouchTypistService service,
                                 IAthenaRangesPatcher athenaRangesPatcher,
                                 IObservableProperty<VersionableText> currentText,
                                 IObservableGlobals observableGlobals,
                                 ICommonPersistentStorageFactory localStorageFactory,
                                 IDateTimeProvider dateTimeProvider,
                                 ITaskRunner taskRunner,
                                 ITouchTypistSettings touchTypistSettings)
        {
            _editor                = editor;
            _editingContext        = editingContext;
            _service               = service;
            _athenaRangesPatcher   = athenaRangesPatcher;
            _currentText           = currentText;
            _dateTimeProvider      = dateTimeProvider;
            // All snooze and disable flags live in the storage named "TouchTypist", keyed per
            // project by GetPersistenceKey.
            _commonPersistentStorage = localStorageFactory.GetOrCreateStorage("TouchTypist");
            _stalingTimer            = new(taskRunner);
            _touchTypistSettings     = touchTypistSettings;

            // Recomputed on every text or selection change. With the fixes flag off, the first
            // paragraph that intersects the selection is used; with it on, the text resolves the
            // range itself. The 100 ms throttle lets rapid typing or caret moves settle before
            // subscribers see a value.
            _currentParagraphRange = currentText.CombineLatest(editor.Selection)
                                           .Select(pair =>
                                                   {
                                                       if (!_touchTypistSettings.IsTouchTypistTcFixesEnabledAll)
                                                       {
                                                           return GetCurrentParagraphRangeFromText(pair.Second, pair.First);
                                                       }

                                                       return pair.First.GetCurrentParagraphRange(pair.Second);
                                                   })
                                           .Throttle(observableGlobals, TimeSpan.FromMilliseconds(100))
                                           .AsDisposableProperty();
            // Text under the current paragraph range, clamped to the text bounds. It is handed to
            // each Suggested state as live context.
            _currentParagraphText = currentText.CombineLatest(_currentParagraphRange)
                                               .Select(pair => pair.First.Value.SubstringClamped(pair.Second))
                                               .AsDisposableProperty();

            // Exposes only those text versions whose change came from the user, filtering out
            // programmatic replacements such as applied suggestions.
            EditingTextChanges = currentText
                                 .Where(x => x.IsUserChange())
                                 .AsDisposableProperty();

            // Reflects only the settings flag until Start runs. Start also checks the persisted
            // snooze and disable flags.
            IsEnabled = _touchTypistSettings.IsTouchTypistEnabled;
        }

        public IObservableProperty<TouchTypistState>  TouchTypistState  => _typistState;

        public IObservableProperty<VersionableText> EditingTextChanges { get; }

        /// <summary>
        /// Count of previews as an unsigned number, starting at 0. Start listens to it to fall back
        /// to Idle once the last preview is applied or dismissed.
        /// </summary>
        public IObservableProperty<uint> PreviewCount => _previews.CountChanged.Select(x => (uint)x).AsDisposableProperty(0u);

        public bool IsEnabled { get; private set; }

        public void Start()
        {
            // Evaluated before the restart below, so a stored snooze or disable flag makes a
            // running instance stop and stay stopped.
            IsEnabled = _touchTypistSettings.IsTouchTypistEnabled && IsNotSnoozedOrDisabledByUser();

            // A second Start first runs Stop, which clears previews, reverts and subscriptions
            // before rewiring.
            if (_isStarted)
            {
                Stop();
            }

            if (!IsEnabled || _isDisposed)
            {
                return;
            }

            // Snooze and disable only take effect when the prominent tooltip setting is on. The
            // mere presence of either stored entry blocks starting; the boolean value itself is
            // not read. Snooze saves its entry with an expiry one hour ahead.
            bool IsNotSnoozedOrDisabledByUser()
            {
                if (_touchTypistSettings.IsTouchTypistProminentTooltipEnabled)
                {
                    var snoozeExists = _commonPersistentStorage.Retrieve<bool>(GetPersistenceKey(_snoozeKeyPrefix));
                    var disabledExists = _commonPersistentStorage.Retrieve<bool>(GetPersistenceKey(_disabledKeyPrefix));
                    return !(snoozeExists.IsSome || disabledExists.IsSome);
                }

                return true;
            }

            _service.Start();

            // Partial and full send notifications are only needed in partial-range mode, where
            // they set or clear _partialTextRange used by StartTouchTypist.
            if (_touchTypistSettings.TriggerOperationMode == TriggerOperationMode.TriggerPartialRange)
            {
                _subs.Add(_service.TextFullySent.Subscribe(HandleFullTextSent));
                _subs.Add(_service.TextPartialySent.Subscribe(HandlePartialTextSent));
            }

            _subs.Add(_service.TouchTypistSuggestion.Subscribe(UpdateTouchTypist));
            _subs.Add(_service.TouchTypistRebased.Subscribe(RebaseRenderables));

            // Any selection or paragraph change may drop the assistant to Idle; see
            // SelectionChanged for the rules.
            _subs.Add(_editor.Selection.CombineLatest(_currentParagraphRange)
                             .Subscribe(pair => SelectionChanged(pair.First, pair.Second)));

            // Scan is used only to react to each new paragraph range; the accumulator just returns
            // the newest value. The empty Subscribe is what activates the chain.
            _subs.Add(_currentParagraphRange.Scan(Option<Range>.None, UpdateScopeRangeHighlight).Subscribe());

            // Every text change that is not the assistant's own resets to Idle when the
            // stop-on-change setting is on. Only user-origin changes go on from there. Each one
            // waits for the next available paragraph range, Take(1) pairs it with exactly one
            // range, and Switch drops the wait of an older edit once a newer one arrives.
            _subs.Add(_currentText.ObserveChanges
                                  .Do(change =>
                                      {
                                          if (_touchTypistSettings.IsTouchTypistApplyStopActiveFixEnabled
                                              && change.IsNotTouchTypistChange())
                                          {
                                              _typistState.Set(new TouchTypistIdleState());
                                          }
                                      })
                                  .Where(change => change.CurrentOrigin is TextChangeOriginByUser)
                                  .Select(text => _currentParagraphRange.ObserveEach
                                                                        .Choose(Funcs.Self)
                                                                        .Take(1)
                                                                        .Select(paragraph => (text, paragraph)))
                                  .Switch()
                                  .Subscribe(pair => TextModifiedByUser(pair.text, pair.paragraph)));

            // Idle transitions clear previews and the scope highlight through StateChanged.
            _subs.Add(_typistState.Subscribe(StateChanged));

            // The scope highlight becomes one editor range, keyed by its range id so updates
            // replace the previous one instead of adding to it.
            _subs.Add(_scopeRangeHighlight.Connect()
                                          .Transform(TransformTextScope,
                                                     x => x.ContextualRange.GetId())
                                          .Subscribe(_editor.RangesChanged));

            // Each preview yields zero or one editor range, depending on whether it has a
            // highlight. SelectMany flattens these into one changeset keyed by range id.
            var previewsSource = _previews.Connect()
                                          .Transform(h => h.Preview)
                                          .SelectMany(TransformPreviews, x => x.ContextualRange.GetId());

            // The patcher returns the adjusted range cache together with a disposable. Both go
            // into _subs so Stop releases them.
            var (patchedPreviews, patchCleanup) = _athenaRangesPatcher.PatchRanges(previewsSource);
            _subs.Add(patchedPreviews.Connect().Subscribe(_editor.RangesChanged));
            _subs.Add(patchCleanup);

            // Revert labels are formatted against the text at the moment each revert is
            // transformed, not re-rendered on every later edit.
            _subs.Add(_activeReverts.Connect()
                                    .Transform(rh => TransformReverts(rh.Reversion, rh.IsOld, _currentText.Value.Value),
                                               x => x.ContextualRange.GetId())
                                    .Subscribe(_editor.RangesChanged));

            // When the preview count drops to zero, the suggestion is treated as finished and the
            // state returns to Idle.
            _subs.Add(PreviewCount.Subscribe(count =>
                                             {
                                                 if (count == 0)
                                                 {
                                                     _typistState.Set(new TouchTypistIdleState());
                                                 }
                                             }));

            _isStarted = true;

            _logger.DebugTagged([LoggerTag.TouchTypist], "Started TouchTypistFacade.");
        }

        public void Stop()
        {
            // Previews and reverts are cleared, and Idle is set, while the subscriptions are still
            // live. The editor therefore receives removal changesets and drops the highlights
            // before _subs.Clear unwires everything.
            _previews.Clear();
            _typistState.Set(new TouchTypistIdleState());

            _service.Stop();
            _activeReverts.Clear();
            _subs.Clear();

            _isStarted = false;

            _logger.DebugTagged([LoggerTag.TouchTypist], "Stopped TouchTypistFacade.");
        }

        public void Snooze()
        {
            // The entry expires one hour after now. Until then Start finds the key and does not
            // run.
            _commonPersistentStorage.Save(GetPersistenceKey(_snoozeKeyPrefix), true, _dateTimeProvider.UtcNow.AddHours(1));
            Stop();
        }

        public void DisableInApp()
        {
            // Saved with no expiry, so Start stays blocked for this project key until the entry is
            // removed elsewhere.
            _commonPersistentStorage.Save(GetPersistenceKey(_disabledKeyPrefix), true, None);
            Stop();
        }

        public void Dispose()
        {
            // Set before Stop, so any later Start returns early even though the settings still
            // report the feature as enabled.
            _isDisposed = true;
            Stop();

            _subs.Dispose();
            // These derived properties are created in the constructor rather than in Start, so
            // only Dispose releases them.
            _currentParagraphRange.Dispose();
            _currentParagraphText.Dispose();
            EditingTextChanges.Dispose();

            _logger.DebugTagged([LoggerTag.TouchTypist], "Disposed TouchTypistFacade.");
        }

        public void SendTouchTypistActionFeedback(TouchTypistActionPayload payload)
        {
            // Does nothing until a suggestion with previews has set _currentTouchTypist.
            _currentTouchTypist.Iter(touchTypistId => _service.SendTouchTypistActionFeedback(touchTypistId, payload));
        }

        public Task<bool> ApplyText()
        {
            // Revert data is collected from every preview before the cache is cleared, because
            // clearing would lose it. These reverts let the applied text be undone piece by piece
            // afterwards.
            var reverts = _previews.Items
                                   .Choose(p => p.Preview.Revert)
                                   .ToSeq();

            _previews.Clear();

            // Proceeds only when change range, change text and paragraph range are all present;
            // otherwise the returned task yields false without touching the text.
            return _currentChangeRange
                   .SelectMany(range => _currentChangeText.Value, (range, text) => (range, text))
                   .SelectMany(a => _currentParagraphRange.Value, (a, paragraphRange) => (a.range, a.text, paragraphRange))
                   .MatchAsync(async change =>
                               {
                                   // The revision is captured before the replacement so the editor
                                   // can relate the change range to the text it was computed
                                   // against.
                                   var wholeTextRevision = _currentText.Value.Revision;
                                   // Narrows the replacement to the span that actually differs. If
                                   // compaction declines, the full range and text are used
                                   // unchanged.
                                   var (changeRange, changeText) =
                                           CompactChanges(_currentText.Value.Value, change.Item1, change.Item2)
                                                   .IfNone((change.Item1, change.Item2));

                                   var result = await _editor.ReplaceTextRange(changeText,
                                                                               wholeTextRevision,
                                                                               changeRange,
                                                                               ApplyChangesSource.TouchTypistHotkey);

                                   // set cursor at the end of the replacement
                                   await _editor.SetSelection(new Range(change.paragraphRange.End - changeRange.Length + changeText.Length,
                                                                        change.paragraphRange.End - changeRange.Length + changeText.Length),
                                                              CursorRepositionDirection.Back);

                                   // Reverts are tied to the revision after the replacement, since
                                   // their positions refer to the new text. The service is told to
                                   // rebase them from that point.
                                   var textRevision = _currentText.Value.Revision;
                                   _service.IncludeRevertsInRebasing(reverts, textRevision);
                                   // New reverts start as not old with Generation 0;
                                   // TextModifiedByUser ages them from there.
                                   _activeReverts.Edit(updater => reverts.Iter(revert => updater.AddOrUpdate(new TouchTypistRevertState(revert, false, 0, textRevision)))
                                   );

                                   // True only for a Success status. Any other status, or a failed
                                   // call, gives false.
                                   return result.Match(res => res.Status == ApplyChangesStatus.Success,
                                                       _ => false);
                               }, () => false);
        }

        public async Task<Either<string, Unit>> ApplyPreview(TouchTypistPreview preview)
        {
            // The stored entry is used rather than the argument so the suggestion carries the
            // latest rebased preview and its revision.
            var applyPreview = _previews.Items.Find(h => h.Preview.Id == preview.Id)
                            .MapAsync(async latestRevisionedPreview =>
                                      {
                                          var originalPreview = latestRevisionedPreview.Preview;
                                          // Removed before applying so its highlight disappears at
                                          // once. If the editor reports failure, the entry is
                                          // added back below.
                                          _previews.Remove(latestRevisionedPreview);
                                          var suggestion = new Suggestion(new SuggestionContextTouchTypistPreview(originalPreview,
                                                                                                                  latestRevisionedPreview
                                                                                                                          .Revision),
                                                                          string.Empty,
                                                                          originalPreview.ToRange(),
                                                                          originalPreview.Replacement,
                                                                          Array.Empty<QuillOperation>(),
                                                                          0,
                                                                          false);
                                          var result = await _editor.ApplyChanges(suggestion,
                                                                                  FeedbackOrigin.TouchTypistIndividual);

                                          return (latestRevisionedPreview, result);
                                      });

            var transform = applyPreview.Map(pair =>
                                             {
                                                 // On failure the preview returns to the cache
                                                 // unchanged. On success it stays removed, which may
                                                 // bring the count to zero and the state to Idle.
                                                 pair.result.IfLeft(_ => _previews.AddOrUpdate(pair.latestRevisionedPreview));
                                                 return pair.result;
                                             })
                                        .Map(TransformApplyResult);
            return await transform.Value;
        }

        public async Task<Either<string, Unit>> ApplyReversion(TouchTypistRevert reversion)
        {
            // Same flow as ApplyPreview, applied to the revert cache: remove first, apply the
            // revert text over its range, and re-add on failure.
            var applyreversionRevert = _activeReverts.Items.Find(rh => rh.Reversion.Id == reversion.Id)
                            .MapAsync(async latestRevisionedReversion =>
                                      {
                                          var originalReversion = latestRevisionedReversion.Reversion;
                                          _activeReverts.Remove(latestRevisionedReversion.Reversion.Id);

                                          var suggestion = new Suggestion(new SuggestionContextTouchTypistRevert(originalReversion,
                                                                                                                 latestRevisionedReversion
                                                                                                                         .TextRevision),
                                                                          string.Empty,
                                                                          originalReversion.ToRange(),
                                                                          originalReversion.Text,
                                                                          Array.Empty<QuillOperation>(),
                                                                          0,
                                                                          false);
                                          var result = await _editor.ApplyChanges(suggestion,
                                                                                  FeedbackOrigin.TouchTypistRevert);
                                          return (latestRevisionedReversion, result);
                                      });
            var transformRevert = applyreversionRevert.Map(pair =>
                                                           {
                                                               pair.result.IfLeft(_ => _activeReverts.AddOrUpdate(pair.latestRevisionedReversion));
                                                               return pair.result;
                                                           })
                                                      .Map(TransformApplyResult);
            return await transformRevert.Value;
        }

        public void DismissPreview(TouchTypistPreview preview)
        {
            // The dismissed preview's revert is read before removal, because it holds the original
            // text needed to undo that fix inside the pending change text.
            var shiftReversion = _previews.Lookup(preview.Id)
                                          .ToOption()
                                          .Bind(x => x.Preview.Revert);

            _previews.RemoveKey(preview.Id);

            // Only runs when there is a change text. The revert's range is used as offsets into
            // that text, and its original wording is restored so ApplyText no longer includes the
            // dismissed fix.
            _currentChangeText.Set(_currentChangeText.Value.Map(text =>
                                                                {
                                                                    if (shiftReversion.IsSome)
                                                                    {
                                                                        return shiftReversion
                                                                              .Map(rev =>
                                                                                   {
                                                                                       var shiftRange = rev.ToRange();
                                                                                       try
                                                                                       {
                                                                                           // A start before 0 or past the end, or an end past
                                                                                           // the text length, leaves the change text untouched.
                                                                                           if (shiftRange.Start < 0 || shiftRange.Start > text.Length)
                                                                                           {
                                                                                               return text;
                                                                                           }
                                                                                           else if (shiftRange.End > text.Length)
                                                                                           {
                                                                                               return text;
                                                                                           }
                                                                                           
                                                                                           // With the bounds checked above, this equals the
                                                                                           // range length. It bounds how many characters Remove
                                                                                           // may take.
                                                                                           var adjustedRange = Math.Min(shiftRange.Length,
                                                                                                                        text.Length - shiftRange.Start);
                                                                                           // Net length change from restoring the original
                                                                                           // wording. Example: range length 3 restored with 5
                                                                                           // characters gives +2, so reverts of other previews
                                                                                           // that begin after this range are shifted by 2.
                                                                                           var shiftLength = rev.Text.Length - shiftRange.Length;

                                                                                           // shift all revert in ranges
                                                                                           _previews.Edit(updater => updater.Items
                                                                                                                            .ToSeq()
                                                                                                                            .Iter(pr =>
                                                                                                                                  {
                                                                                                                                      pr.Preview.Revert.Iter(revert =>
                                                                                                                                          {
                                                                                                                                              // Only reverts strictly after the restored range's
                                                                                                                                              // start move. Those before it keep their offsets
                                                                                                                                              // because the text in front of them is unchanged.
                                                                                                                                              if (revert.HighlightBegin > shiftRange.Start)
                                                                                                                                              {
                                                                                                                                                  updater.AddOrUpdate(pr with
                                                                                                                                                          {
                                                                                                                                                                  Preview = pr.Preview with
                                                                                                                                                                  {
                                                                                                                                                                          Revert = revert.ShiftBy(shiftLength)
                                                                                                                                                                  }
                                                                                                                                                          });
                                                                                                                                              }
                                                                                                                                          });
                                                                                                                                  }));
                                                                                           return text.Remove(shiftRange.Start, adjustedRange)
                                                                                                      .Insert(shiftRange.Start, rev.Text);
                                                                                       }
                                                                                       catch (Exception e)
                                                                                       {
                                                                                           _logger.DebugTagged([LoggerTag.TouchTypist],
                                                                                                               "Failed to adjust text on Dismiss.",
                                                                                                               new Dictionary<string, string>
                                                                                                               {
                                                                                                                       { "Exception", e.Message },
                                                                                                                       { "Text", text },
                                                                                                                       { "Revert", rev.ToString() },
                                                                                                                       { "Range", shiftRange.ToString() }
                                                                                                               });
                                                                                           return text;
                                                                                       }
                                                                                   })
                                                                              .IfNone(text);
                                                                    }

                                                                    return text;
                                                                }));
        }

        private static ContextualRangeWithRedrawPriority TransformTextScope((int Start, int End, string Key) textScope) =>
                new(
                    new ContextualRange(textScope.Start,
                                        textScope.End,
                                        new TouchTypistTextScopeSource(textScope.Key)),
                    RedrawPriority.Regular);

        private static IEnumerable<ContextualRangeWithRedrawPriority> TransformPreviews(TouchTypistPreview preview)
        {
            // Previews without a highlight produce no editor range, so they are not drawn, though
            // they still count in PreviewCount.
            return preview.Highlight.Match(highlight => new[]
                                           {
                                               new ContextualRangeWithRedrawPriority(
                                                   new ContextualRange(highlight.Start,
                                                                       highlight.End,
                                                                       new TouchTypistPreviewSource(preview.Id.ToString(),
                                                                                                    preview)),
                                                   RedrawPriority.Regular)
                                           },
                                           () => Array.Empty<ContextualRangeWithRedrawPriority>());
        }

        /// <summary>
        /// The isOld flag and the label formatted from the current text travel with the range
        /// source, so the editor can render old and fresh reverts differently.
        /// </summary>
        private static ContextualRangeWithRedrawPriority TransformReverts(TouchTypistRevert reversion,
                                                                          bool isOld,
                                                                          string currentText) =>
                new(
                    new ContextualRange(reversion.HighlightBegin,
                                        reversion.HighlightEnd,
                                        new TouchTypistReversionSource(reversion.Id.ToString(),
                                                                       reversion,
                                                                       isOld,
                                                                       reversion.Format(currentText))),
                    RedrawPriority.Regular);

        private static Either<string, Unit>
                TransformApplyResult(Either<string, ApplyChangesResult> replacementResult)
        {
            // Only Success maps to Right. Each other known status gets its own message, and an
            // error already on the left passes through unchanged.
            return replacementResult
                   .Bind(result => result.ReplacementResult.Status switch
                         {
                                 ApplyChangesStatus.Fail =>
                                         Left<string, Unit>($"Failed to apply changes."),
                                 ApplyChangesStatus.Unknown =>
                                         Left<string, Unit>("Unknown replacement result."),
                                 ApplyChangesStatus.Corrupted =>
                                         Left<string, Unit>("Text corruption occured"),
                                 ApplyChangesStatus.Success =>
                                         Right<string, Unit>(Unit.Default),
                                 _ =>
                                         Left<string, Unit>($"Unknown apply changes status: {result.ReplacementResult.Status}")
                         });
        }

        /// <summary>
        /// Returns a smaller range and text covering only the differing part of the replacement.
        /// None means the caller should use the original range and text.
        /// </summary>
        private static Option<(Range range, string text)> CompactChanges(string wholeText,
                                                                         Range originalRange,
                                                                         string originalReplacementText)
        {
            // Precondition: the original range must lie within the whole text, otherwise the
            // substring below would fail.
            if (wholeText.Length < originalRange.Start + originalRange.Length)
            {
                // Text Revert does not correspond to text transform. Skipping optimization.
                return None;
            }

            // Diffs the current text under the range against the replacement. rangeOfChanges is
            // used as offsets into the original span, and rangeFromOriginal as offsets into the
            // replacement.
            var operations = Diff.Compare(wholeText.Substring(originalRange.Start, originalRange.Length), originalReplacementText);
            var rangeOfChanges = Diff.RangeOfChanges(operations);
            var rangeFromOriginal = Diff.RangeFromOriginal(operations);
            // Both spans empty means the replacement matches the text, so there is nothing to
            // narrow.
            if (rangeOfChanges.IsEmpty && rangeFromOriginal.IsEmpty)
            {
                // No Diff. Skipping optimization.
                return None;
            }

            // A span reaching past the replacement text would make Substring throw, so this is
            // logged and compaction is skipped.
            if (rangeFromOriginal.End > originalReplacementText.Length)
            {
                _logger.Error("Mismatching text and delta in TouchTypist apply.");
                return None;
            }

            // Example: originalRange starts at 100, the diff marks 2..5 in the old span and 2..6
            // in the replacement. The result is range 102..105 with replacement characters 2..6.
            return Some((new Range(originalRange.Start + rangeOfChanges.Start, originalRange.Start + rangeOfChanges.End), originalReplacementText.Substring(rangeFromOriginal.Start, rangeFromOriginal.Length)));
        }

        private void SendTriggerMessage(string correlationId,
                                        Range range,
                                        bool immediateTrigger)
        {
            // Immediate triggers, which happen when a partial range exists, are sent without a
            // revision; normal ones carry the current revision.
            Option<TextRevision> textRevision = immediateTrigger ? None : Some(_currentText.Value.Revision);
            _service.SendTriggerMessage(correlationId, range, textRevision);

            // The correlation id stored here is compared against incoming suggestions in
            // UpdateTouchTypist to drop stale ones.
            _typistState.Set(new TouchTypistTriggeredState(new TouchTypistCorrelationId(correlationId)));
        }

        /// <summary>
        /// Applies position updates from the service after the text changed. Previews, reverts and
        /// the change range are each updated from their renderable kind.
        /// </summary>
        private void RebaseRenderables(IChangeSet<TouchTypistRenderable, string> changes)
        {
            _previews.Edit(editor =>
                           {
                               changes.Iter(change =>
                                            {
                                                var current = change.Current;
                                                if (current is TouchTypistPreviewRenderable previewRendarable)
                                                {
                                                    // Only previews still in the cache are updated, so
                                                    // an applied or dismissed preview is not brought
                                                    // back by a late rebase.
                                                    _previews.Lookup(previewRendarable.Preview.Id)
                                                             .ToOption()
                                                             .Iter(_ =>
                                                                   {
                                                                       editor.AddOrUpdate((previewRendarable.Preview,
                                                                                           previewRendarable.TextRevision));
                                                                   });
                                                }
                                            });
                           });
            _activeReverts.Edit(editor =>
                                {
                                    changes.Iter(change =>
                                                 {
                                                     var current = change.Current;
                                                     if (current is TouchTypistRevertRenderable revertRenderable)
                                                     {
                                                         var revDeltaId = revertRenderable.Revert.Id;
                                                         // A removal from the service drops the revert. Any
                                                         // other change updates its text and revision only if
                                                         // it is still active, keeping IsOld and Generation.
                                                         if (change.Reason == ChangeReason.Remove)
                                                         {
                                                             _activeReverts.Remove(revDeltaId);
                                                             editor.Remove(revDeltaId);
                                                         }
                                                         else
                                                         {
                                                             _activeReverts.Lookup(revDeltaId)
                                                                           .ToOption()
                                                                           .Iter(ar =>
                                                                                 {
                                                                                     editor.AddOrUpdate(ar with
                                                                                             {
                                                                                                     Reversion = revertRenderable.Revert,
                                                                                                     TextRevision = revertRenderable.TextRevision
                                                                                             });
                                                                                 });
                                                         }
                                                     }
                                                 });
                                });

            changes.Iter(change =>
                         {
                             // The newest change-range renderable in the set decides where
                             // ApplyText will write.
                             if (change.Current is TouchTypistChangeRangeRenderable rangeRenderable)
                             {
                                 _currentChangeRange = Some(rangeRenderable.RangeOfChange);
                             }
                         });
        }

        private void HandleFullTextSent(TextRevision textRevision)
        {
            // A full send ends partial mode, so the next trigger uses the whole paragraph range
            // again.
            _partialTextRange = None;
        }

        private void HandlePartialTextSent(Range range)
        {
            // Keeps the paragraph start and cuts the end at the sent range's start. Example:
            // paragraph 10..80 with a partial send from 50 gives 10..50; from 90 it stays 10..80.
            // No paragraph gives None.
            _partialTextRange = _currentParagraphRange.Value
                                                      .Map(paragraphRange => new Range(paragraphRange.Start,
                                                                                       Math.Min(paragraphRange.End,
                                                                                                range.Start)));
        }

        private void UpdateTouchTypist(TouchTypistSuggestion newSuggestion)
        {
            // The correlation checks only apply with the fixes flag on; with it off, every
            // suggestion is accepted whatever the state.
            if (_touchTypistSettings.IsTouchTypistTcFixesEnabledAll)
            {
                // While waiting for a specific trigger, a reply to a different trigger is stale
                // and is dropped.
                if (TouchTypistState.Value is TouchTypistTriggeredState triggeredState &&
                    triggeredState.CorrelationId != newSuggestion.CorrelationId)
                {
                    _logger.DebugTagged([LoggerTag.TouchTypist], $"Received a new suggestion that is not the same as the current one.");
                    return;
                }

                // A differing suggestion while another is shown is only logged; processing goes on
                // and the new one replaces it.
                if (TouchTypistState.Value is TouchTypistSuggestedState suggestedState &&
                    suggestedState.CorrelationId != newSuggestion.CorrelationId)
                {
                    _logger.DebugTagged([LoggerTag.TouchTypist], $"Received a new suggestion, but the old one is still active.");
                }

                if (TouchTypistState.Value is TouchTypistIdleState)
                {
                    _logger.DebugTagged([LoggerTag.TouchTypist], $"Received a new suggestion, but the TT is idle. Skip.");
                    return;
                }

                // if we've received a new suggestion and the state is schedule - skip.
                if (TouchTypistState.Value is TouchTypistScheduledState)
                {
                    _logger.DebugTagged([LoggerTag.TouchTypist], $"Received a new suggestion, but the TT is in ScheduledState. Skip.");
                    return;
                }
            }

            var previews = newSuggestion.Previews;

            // An empty suggestion ends the session. _currentTouchTypist keeps its previous value
            // in this case.
            if (previews.IsEmpty)
            {
                _typistState.Set(new TouchTypistIdleState());
                _logger.DebugTagged([LoggerTag.TouchTypist], $"Received a new suggestion, but the previews are empty. Skip.");
                return;
            }

            _currentTouchTypist = newSuggestion.TouchTypistId;


            // The state gets the change text as a live property, starting with the scope text or
            // an empty string, plus the live paragraph text. The scope is shifted to start at 0,
            // so a scope 40..60 becomes 0..20.
            _typistState.Set(new TouchTypistSuggestedState(newSuggestion.CorrelationId,
                                                           _currentChangeText.Choose(Prelude.identity)
                                                                             .AsDisposableProperty(newSuggestion.TextScope.Text.IfNone(string.Empty)),
                                                           _currentParagraphText,
                                                           newSuggestion.TextScope.Scope.Shift(-newSuggestion.TextScope.Scope.Start)
                                                          )
                            );

            // The scope must be stored so ApplyText has a range and text; the previews are then
            // replaced wholesale.
            UpdateTextScope(newSuggestion.TextScope);
            UpdatePreviews(newSuggestion.Previews);
        }

        private void UpdateTextScope(TouchTypistTextScope textScope)
        {
            _currentChangeText.Set(textScope.Text);
            _currentChangeRange = textScope.Scope;
        }

        private void UpdatePreviews(Seq<TouchTypistPreview> previews)
        {
            // Both branches clear the old previews, so a suggestion never merges with the previous
            // one. Every new preview is tied to the current revision.
            if (previews.IsEmpty)
            {
                _previews.Clear();
                _logger.DebugTagged([LoggerTag.TouchTypist, LoggerTag.TouchTypistPreview], "Received a zero Previews from TouchTypist.");
                return;
            }

            _previews.Clear();

            _previews.Edit(updater => previews.Iter(preview => updater.AddOrUpdate((preview, _currentText.Value.Revision)))
            );
        }
        private Option<Range> GetCurrentParagraphRangeFromText(Range currentSelection, VersionableText text)
        {
            // First paragraph that shares any position with the selection, or None when the caret
            // lies in no paragraph.
            var paragraph = Some(text.Paragraphs)
                           .Bind(paragraphsInternal => paragraphsInternal.Find(paragraph => paragraph.Intersection(currentSelection).IsSome));
            return paragraph;
        }

        private void TextModifiedByUser(VersionableText text, Range currentParagraphRange)
        {
            // Any user edit cancels the current suggestion session before a new trigger is
            // scheduled.
            _typistState.Set(new TouchTypistIdleState());

            ScheduleStartingTouchTypist(text, currentParagraphRange);

            _activeReverts.Edit(updater =>
                                {
                                    updater.Items
                                           .ToSeq()
                                           .Iter(rh =>
                                                 {

                                                     // Reverts only age when the paragraph count changed
                                                     // since the last user edit. Example: a revert at
                                                     // Generation 0 goes to 1 when an edit adds a
                                                     // paragraph, and is removed when a later edit
                                                     // changes the count again.
                                                     var newGen = text.Paragraphs.Count != _previousNumberOfParagraphs
                                                                          ? rh.Generation + 1
                                                                          : rh.Generation;

                                                     if (newGen >= 2)
                                                     {
                                                         updater.Remove(rh.Reversion.Id);
                                                     }
                                                     else
                                                     {
                                                         // Edits that keep the paragraph count still mark
                                                         // every surviving revert as old.
                                                         updater.AddOrUpdate(rh with
                                                                 {
                                                                         IsOld = true,
                                                                         Generation = newGen
                                                                 });
                                                     }
                                                 });
                                    // Updated on every user edit, even when no reverts exist. It
                                    // starts at 0, so the first edit after construction counts as
                                    // a change whenever the text has paragraphs.
                                    _previousNumberOfParagraphs = text.Paragraphs.Count;
                                });
        }

        private void StateChanged(TouchTypistState state)
        {
            // Leaving a session hides all previews and the scope highlight in one place, whichever
            // path set Idle.
            if (state is TouchTypistIdleState)
            {
                _previews.Clear();
                _scopeRangeHighlight.Clear();
            }
        }

        private void SelectionChanged(Range selectionRange, Option<Range> maybeParagraphRange)
        {
            // Stored for StartTouchTypist, which re-checks the latest caret position when the
            // delayed trigger fires.
            _currentSelection = Some(selectionRange);

            // if selection is not empty than TT is deactivated
            if (selectionRange.Length != 0 || maybeParagraphRange.IsNone)
            {
                _typistState.Set(new TouchTypistIdleState());
                return;
            }

            // if selection is empty but out of current paragraph range than TT is deactivated too.
            if (IsOutSideOfCurrentParagraphRange(selectionRange, maybeParagraphRange))
            {
                _typistState.Set(new TouchTypistIdleState());
            }
        }

        private bool IsOutSideOfCurrentParagraphRange(Range selectionRange, Option<Range> paragraphOptionalRange)
        {
            // A missing paragraph counts as outside.
            return paragraphOptionalRange.Map(paragraphRange => paragraphRange.Intersection(selectionRange).IsSome is false)
                                         .IfNone(true);
        }

        private void ScheduleStartingTouchTypist(VersionableText text, Range paragraphRange)
        {
            // Cancels any earlier pending start even when no new one is scheduled, so an edit that
            // is skipped below also stops a stale trigger.
            _stalingTimer.CancelScheduled();
            // Versions 0 and 1 and empty paragraphs are skipped, leaving the state Idle as set by
            // the caller.
            if (text.Revision.Version <= 1 || paragraphRange.IsEmpty)
            {
                return;
            }

            _typistState.Set(new TouchTypistScheduledState());

            // Fire-and-forget: the scheduled task is not awaited, and the paragraph range is
            // captured as it was at this edit.
            _stalingTimer.ScheduleExecution(() => StartTouchTypist(paragraphRange),
                                            GetDelay(text,
                                                     paragraphRange))
                         .DontAwait("task execution", true);
        }

        private int GetDelay(VersionableText text, Range paragraphRange)
        {
            var currentText = text.Value;
            // The bounds checks keep the index valid. Example: paragraph end 12 and text[11] a
            // word end gives 500 ms; any other case gives 1000 ms.
            if (currentText.Length > 2 && paragraphRange.End > 0 && paragraphRange.End <= currentText.Length && currentText[paragraphRange.End - 1].IsWordEnd())
            {
                return _startDelayReduced;
            }

            return _startDelay;
        }

        private void StartTouchTypist(Range checkRange)
        {
            // At fire time, the latest selection must still be an empty caret inside a non-empty
            // current paragraph; otherwise nothing is sent and the state stays Scheduled.
            _currentSelection.SelectMany(selection=> _currentParagraphRange.Value.Where(textRange=>!textRange.IsEmpty), (selection, paragraphRange) => (selection, paragraphRange))
               .Where(a => a.selection.Length == 0 && a.paragraphRange.Intersection(a.selection).IsSome)
               .Select(a => (a.selection, a.paragraphRange))
               .Iter(pair =>
                     {
                         // In partial mode, trailing characters after the last word end are
                         // trimmed. Example: partial range 10..19 over "Hello wor", with the space
                         // as word end, counts 3 and gives 10..16. With no word end at all the
                         // range collapses to empty and nothing is sent.
                         var adjustedRange = _partialTextRange.Map(originalRange =>
                                                                   {
                                                                       //do not cut off a last trigger range if symbol under cursor is a wordEnd
                                                                       //shorten RHS from trigger
                                                                       var includeCharAmount = _currentText.Value.Value
                                                                                                           .Substring(originalRange.Start,
                                                                                                                      originalRange.Length)
                                                                                                           .ToCharArray()
                                                                                                           .AsEnumerable()
                                                                                                           .Reverse()
                                                                                                           .TakeWhile(character => !character.IsWordEnd()).Count();

                                                                       return new Range(originalRange.Start, Math.Max(originalRange.Start, originalRange.End - includeCharAmount));
                                                                   }).IfNone(checkRange) ;
                         // The captured paragraph range is used when no partial range exists, so
                         // the trigger covers the paragraph as it was when scheduled.
                         if (pair.selection.Intersection(pair.paragraphRange).IsNone || adjustedRange.IsEmpty)
                         {
                             return;
                         }

                         SendTriggerMessage(Guid.NewGuid().ToString(),
                                            adjustedRange,
                                            _partialTextRange.IsSome);
                     });
        }

        private Option<Range> UpdateScopeRangeHighlight(Option<Range> oldMaybeRange, Option<Range> newMaybeRange)
        {
            // A None range leaves the previous highlight in place. A Some range overwrites the
            // single entry because the key is fixed.
            newMaybeRange.Iter(range =>
                               {
                                   _scopeRangeHighlight.AddOrUpdate((range.Start,
                                                                     range.End,
                                                                     _scopeRangeHighlightKey));
                               });
            return newMaybeRange;
        }

        private string GetPersistenceKey(string keyType)
        {
            // The domain is preferred and the application name is the fallback. Example: no domain
            // and application name "Notes" gives the key "disable:Notes".
            var persistenceKeyProjectId = _editingContext.Domain.IfNone(_editingContext.ApplicationName);

            return $"{keyType}:{persistenceKeyProjectId}";
        }
    }
}
