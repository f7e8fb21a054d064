/*
 * Connects a touch-typist suggestion service to a text editor. The constructor wires the service's
 * suggestion and rebase streams, the editor selection and the current text into handlers, and then
 * starts the service. Previews, active reverts and a paragraph-scope highlight are held in three
 * keyed caches, and each cache is projected into editor ranges through editor.RangesChanged, so
 * changing a cache is how highlights change. A suggestion sets the pending change range and text,
 * which ApplyText later writes into the editor. Applying turns the previews' reverts into active
 * reverts, which age out as the paragraph count changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Common.Reactive;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.QuillDelta;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Enums;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using DynamicData;
using LanguageExt;
using LanguageExt.SomeHelp;
using static LanguageExt.Prelude;

namespace Elvera.Domain.TextChecking.TouchTypist
{
    internal class TouchTypistFacadeOld : ITouchTypistFacadeOld
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<TouchTypistFacadeOld>();

        private readonly IEditor _editor;
        private readonly ITouchTypistService _service;
        private readonly IObservableProperty<VersionableText> _currentText;
        private readonly IObservableProperty<Option<Range>> _currentParagraphRange;

        private readonly CompositeDisposable _subs = new();

        /// <summary>
        /// Previews keyed by preview id, each paired with the text revision current when it was
        /// stored or last rebased. ApplyPreview sends that stored revision along with the
        /// suggestion.
        /// </summary>
        private readonly SourceCache<(TouchTypistPreview Preview, TextRevision TextRevision), int> _previews
            = new(x => x.Preview.Id);

        /// <summary>
        /// Paragraph count seen at the previous text change. TextModified compares the new count
        /// against it to decide whether active reverts age.
        /// </summary>
        private int _previousNumberOfParagraphs;

        /// <summary>
        /// Reverts offered after ApplyText, keyed by revert id. Generation counts paragraph-count
        /// changes since the revert was added, and IsOld marks that some text change has followed.
        /// </summary>
        private readonly SourceCache<TouchTypistRevertState, TouchTypistRevertId> _activeReverts
            = new(x => x.Reversion.Id);

        /// <summary>
        /// Every write uses the same constant key, so this holds a single entry that is replaced
        /// whenever the paragraph scope highlight moves.
        /// </summary>
        private readonly SourceCache<(int Start, int End, string Key), string> _scopeRangeHighlight
            = new(x => x.Key);

        private const string _scopeRangeHighlightKey = "touch-typist-text-scope";
        /// <summary>
        /// Set from a suggestion's text scope or from a rebased change-range renderable. ApplyText
        /// needs both this and _currentChangeText to be Some.
        /// </summary>
        private Option<Range> _currentChangeRange = None;

        private Option<TouchTypistTextScope> _currentTextScope = None;

        /// <summary>
        /// None until the first suggestion arrives, so SendActionMessage does nothing before then.
        /// </summary>
        private Option<TouchTypistId> _currentTouchTypist = None;

        private readonly ObservableProperty<TouchTypistState> _typistState = new(new TouchTypistIdleState());

        private readonly ObservableProperty<Option<string>> _currentChangeText = new(None);

        public TouchTypistFacadeOld(IEditor editor, ITouchTypistService service,
            IObservableProperty<VersionableText> currentText)
        {
            _editor = editor;
            _service = service;
            _currentText = currentText;

            // Every subscription goes into _subs, so Dispose can tear them all down together
            // before the service stops.
            _subs.Add(service.TouchTypistSuggestion.Subscribe(UpdateTouchTypist));
            _subs.Add(service.TouchTypistRebased.Subscribe(RebaseRenderables));

            _subs.Add(_editor.Selection.Subscribe(SelectionChanged));

            // CombineLatest emits only after both the text and the selection have produced a
            // value, and re-evaluates the paragraph whenever either one changes.
            _currentParagraphRange = currentText
                .CombineLatest(_editor.Selection)
                .Select(pair => GetCurrentParagraphRangeFromText(pair.Item2, pair.Item1))
                .AsDisposableProperty(None);

            _subs.Add(_currentParagraphRange);

            // Only Some ranges update the highlight, so a None leaves the last paragraph
            // highlighted.
            _subs.Add(_currentParagraphRange.Subscribe(maybeRange =>
                maybeRange.Iter(range =>
                    _scopeRangeHighlight.AddOrUpdate((range.Start, range.End, _scopeRangeHighlightKey)))));

            _subs.Add(_currentText.Subscribe(TextModified));

            // Each cache is projected into editor ranges keyed by ContextualRange id, so adds,
            // updates and removals in the cache reach the editor as matching range changes.
            _subs.Add(_scopeRangeHighlight
                .Connect()
                .Transform(
                    TransformTextScope,
                    x => x.ContextualRange.GetId())
                .Subscribe(editor.RangesChanged));

            // SelectMany lets a preview yield zero ranges when it has no highlight.
            _subs.Add(_previews
                .Connect()
                .Transform(h => h.Preview)
                .SelectMany(
                    TransformPreviews,
                    x => x.ContextualRange.GetId())
                .Subscribe(editor.RangesChanged));

            // Revert ranges are formatted against the text as it is when the cache change is
            // transformed, not when the revert was added.
            _subs.Add(_activeReverts
                .Connect()
                .Transform(
                    rh => TransformReverts(rh.Reversion, rh.IsOld, _currentText.Value.Value),
                    x => x.ContextualRange.GetId())
                .Subscribe(editor.RangesChanged));

            // Only emissions flagged as user changes pass through. The property holds default
            // until the first one arrives.
            EditingTextChanges = currentText.Where(x => x.IsUserChange()).AsDisposableProperty(default);

            // Started only after every subscription above is in place.
            _service.Start();
        }

        public IObservableProperty<TouchTypistState> TouchTypistState => _typistState;

        public IObservableProperty<Option<Range>> CurrentParagraphRange => _currentParagraphRange;

        public IObservableProperty<VersionableText> EditingTextChanges { get; }

        public void Dispose()
        {
            // Subscriptions are disposed before the service is stopped.
            _subs.Dispose();
            _service.Stop();
            _logger.DebugTagged(LoggerTags.TouchTypist, "Disposed TouchTypistFacade.");
        }

        public void SendTriggerMessage(string correlationId, Range range)
        {
            // The trigger is stamped with the revision current at the time of the call.
            var revision = _currentText.Value.Revision;

            _service.SendTriggerMessage(correlationId, range, revision);
        }

        public void SendActionMessage(
            TouchTypistActionType actionType,
            int? revertId = null,
            int? previewId = null,
            TouchTypistActionLocation? location = null,
            TouchTypistPostApplySupressMode? postApplySupressMode = null,
            List<TouchTypistEventTiming> timings = null
        )
        {
            // Iter makes this a no-op when no suggestion has been received yet.
            _currentTouchTypist.Iter(touchTypistId => _service.SendActionMessage(
                actionType,
                touchTypistId,
                revertId,
                previewId,
                location,
                postApplySupressMode,
                timings));
        }

        public Task<bool> ApplyText(Range paragraphRange)
        {
            // Reverts are gathered from all previews before the cache is cleared. Choose skips
            // previews that have no revert.
            var reverts =
                _previews.Items
                    .Choose(p => p.Preview.Revert)
                    .ToSeq();

            // Clearing removes every preview highlight, whether or not the change below is
            // applied.
            _previews.Clear();

            // Both the change range and the change text must be Some. Otherwise nothing is
            // inserted and the task yields false.
            return _currentChangeRange
                .SelectMany(
                    range => _currentChangeText.Value,
                    (range, text) => (range, text))
                .MatchAsync(
                    async change =>
                    {
                        var revision = _currentText.Value.Revision;
                        // The change is narrowed to its differing part when CompactChanges can do
                        // so. Otherwise the full range and text are used unchanged.
                        var (changeRange, changeText) = CompactChanges(_currentText.Value.Value, change.range, change.text)
                            .IfNone(change);

                        var result = await _editor.InsertText(changeText, revision, changeRange, ApplyChangesSource.TouchTypistHotkey);
                        // The caret lands at the paragraph's end shifted by the length difference
                        // of the change. Example: paragraph end 50, replaced range length 5 and
                        // new text length 8 give 50 - 5 + 8 = 53.
                        await _editor.SetSelection(
                            new Range(
                                paragraphRange.End - changeRange.Length + changeText.Length,
                                paragraphRange.End - changeRange.Length + changeText.Length),
                            CursorRepositionDirection.Back);

                        // Read after both awaits, so it is whatever revision the text property
                        // holds once the insert and selection calls have completed.
                        var textRevision = _currentText.Value.Revision;

                        _service.IncludeRevertsInRebasing(reverts, textRevision);

                        // Each revert starts with IsOld false and generation 0, so TextModified
                        // removes it after two paragraph-count changes.
                        _activeReverts.Edit(updater =>
                        {
                            reverts.Iter(revert =>
                            {
                                updater.AddOrUpdate(new TouchTypistRevertState(
                                    revert,
                                    false,
                                    0u,
                                    textRevision));
                            });
                        });

                        // Only a Right with Success status counts as applied. An editor-level Left
                        // yields false.
                        return result.Match(
                            res => res.Status == ApplyChangesStatus.Success,
                            _ => false);
                    },
                    () => false);
        }

        public async Task<Either<string, Unit>> ApplyPreview(TouchTypistPreview preview)
        {
            // The entry is looked up by id, so the cached preview and its stored revision are
            // applied rather than the argument.
            return await _previews.Items
                .Find(h => h.Preview.Id == preview.Id)
                .MapAsync(async latestRevisionedPreview =>
                {
                    var (previewFromCache, textRevision) = latestRevisionedPreview;

                    // Removed before applying so its highlight goes away at once. The Map below
                    // puts it back if the editor returns Left.
                    _previews.Remove(latestRevisionedPreview);

                    var suggestion = new Suggestion(
                        new SuggestionContextTouchTypistPreview(previewFromCache, textRevision),
                        string.Empty,
                        previewFromCache.ToRange(),
                        previewFromCache.Replacement,
                        Array.Empty<QuillOperation>(),
                        originalOpsCount: 0,
                        matchedSearchCriteria: false);

                    var applyResult =
                        await _editor.ApplyChanges(suggestion, FeedbackOrigin.TouchTypistIndividual);
                    return (latestRevisionedPreview, applyResult);
                })
                .Map(pair =>
                {
                    // Only a Left restores the entry. A Right whose status is not Success is
                    // turned into an error by TransformApplyResult, but the preview stays removed.
                    pair.Item2.IfLeft(_ => _previews.AddOrUpdate(pair.Item1));
                    return pair.Item2;
                })
                .Map(TransformApplyResult)
                .Value;
        }

        public async Task<Either<string, Unit>> ApplyReversion(TouchTypistRevert reversion)
        {
            return await _activeReverts.Items
                .Find(rh => rh.Reversion.Id == reversion.Id)
                .MapAsync(async latestRevisionedReversion =>
                {
                    var revertFromCache = latestRevisionedReversion.Reversion;
                    // Follows the same remove-then-restore-on-Left pattern as ApplyPreview, using
                    // the revert's stored revision.
                    _activeReverts.Remove(latestRevisionedReversion.Reversion.Id);

                    var suggestion = new Suggestion(
                        new SuggestionContextTouchTypistRevert(revertFromCache, latestRevisionedReversion.TextRevision),
                        string.Empty,
                        revertFromCache.ToRange(),
                        revertFromCache.Text,
                        Array.Empty<QuillOperation>(),
                        originalOpsCount: 0,
                        matchedSearchCriteria: false);

                    var applyResult =
                        await _editor.ApplyChanges(suggestion, FeedbackOrigin.TouchTypistRevert);

                    return (latestRevisionedReversion, applyResult);
                })
                .Map(pair =>
                {
                    pair.Item2.IfLeft(_ => _activeReverts.AddOrUpdate(pair.Item1));
                    return pair.Item2;
                })
                .Map(TransformApplyResult)
                .Value;
        }

        public void DismissPreview(TouchTypistPreview preview)
        {
            // Only the dismissed preview's revert matters. A missing preview, or one without a
            // revert, leaves the change text unchanged.
            var shiftReversion = _previews.Lookup(preview.Id)
                .ToOption()
                .Bind(p => p.Preview.Revert);

            _previews.RemoveKey(preview.Id);

            // The revert's range inside the pending change text is put back to the revert text, so
            // a later ApplyText no longer carries the dismissed edit. Nothing happens while the
            // change text is None.
            _currentChangeText.Set(_currentChangeText.Value.Map(text => shiftReversion
                .Map(rev =>
                {
                    var shiftRange = rev.ToRange();

                    try
                    {
                        // Out-of-bounds ranges return the text as it is, and the other reverts are
                        // not shifted.
                        if (shiftRange.Start < 0 || shiftRange.Start > text.Length ||
                            shiftRange.End > text.Length)
                        {
                            return text;
                        }

                        // offsetLength limits the removal to the characters left in the text, and
                        // shiftLength is how far later positions move. Example: range 10..14
                        // (length 4) restored to a 2-character revert text gives shiftLength -2.
                        var offsetLength = Math.Min(shiftRange.Length, text.Length - shiftRange.Start);
                        var shiftLength = rev.Text.Length - shiftRange.Length;
                        // Reverts of other previews that begin after this range's start are
                        // shifted, so they stay aligned with the edited change text. Reverts at or
                        // before the start are left alone.
                        _previews.Edit(updater =>
                        {
                            updater.Items.ToSeq().Iter(pr =>
                            {
                                pr.Preview.Revert.Iter(revert =>
                                {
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
                            });
                        });

                        // Example: for a text of length 20 and range 10..14, characters 10 to 13
                        // are removed and the revert text is inserted at 10.
                        return text.Remove(shiftRange.Start, offsetLength).Insert(shiftRange.Start, rev.Text);
                    }
                    catch (Exception ex)
                    {
                        // Any exception is logged with its inputs, and the text is returned
                        // unchanged.
                        _logger.DebugTagged(LoggerTags.TouchTypist, "Failed to adjust text on Dismiss.", new Dictionary<string, string>
                        {
                            { "Exception", ex.Message },
                            { "Text", text },
                            { "Revert", rev.ToString() },
                            { "Range", shiftRange.ToString() }
                        });

                        return text;
                    }
                })
                .IfNone(text)));
        }

        private static ContextualRangeWithRedrawPriority TransformTextScope((int Start, int End, string Key) textScope)
        {
            return new ContextualRangeWithRedrawPriority(
                new ContextualRange(textScope.Start, textScope.End, new TouchTypistTextScopeSource(textScope.Key)),
                RedrawPriority.Regular);
        }

        /// <summary>
        /// A preview with no Highlight produces no editor range. Otherwise it produces exactly one,
        /// identified by the preview id.
        /// </summary>
        private static IEnumerable<ContextualRangeWithRedrawPriority> TransformPreviews(TouchTypistPreview preview)
        {
            return preview.Highlight.Match(
                highlight => new[]
                {
                    new ContextualRangeWithRedrawPriority(
                        new ContextualRange(highlight.Start, highlight.End,
                            new TouchTypistPreviewSource(preview.Id.ToString(), preview)),
                        RedrawPriority.Regular)
                },
                Array.Empty<ContextualRangeWithRedrawPriority>);
        }

        /// <summary>
        /// isOld is passed through to the source, and the display text comes from reversion.Format
        /// applied to the given text.
        /// </summary>
        private static ContextualRangeWithRedrawPriority TransformReverts(TouchTypistRevert reversion, bool isOld,
            string currentText)
        {
            return new ContextualRangeWithRedrawPriority(
                new ContextualRange(reversion.HighlightBegin, reversion.HighlightEnd,
                    new TouchTypistReversionSource(reversion.Id.ToString(), reversion, isOld,
                        reversion.Format(currentText))),
                RedrawPriority.Regular);
        }

        /// <summary>
        /// Reduces an editor result to plain success or an error message. An incoming Left passes
        /// through, and any status other than Success becomes a Left, including values outside the
        /// listed ones.
        /// </summary>
        private static Either<string, Unit> TransformApplyResult(Either<string, ApplyChangesResult> replacementResult)
        {
            return replacementResult.Bind(result =>
            {
                return result.ReplacementResult.Status switch
                {
                    ApplyChangesStatus.Fail => Either<string, Unit>.Left("Failed to apply changes."),
                    ApplyChangesStatus.Unknown => Either<string, Unit>.Left("Unknown replacement result."),
                    ApplyChangesStatus.Corrupted => Either<string, Unit>.Left("Text corruption occured"),
                    ApplyChangesStatus.Success => Either<string, Unit>.Right(default),
                    _ => Either<string, Unit>.Left(
                        string.Format("Unknown apply changes status: {0}", result.ReplacementResult.Status))
                };
            });
        }

        /// <summary>
        /// Trims a replacement to the part that differs from the text it covers. Returns the
        /// absolute range and the matching replacement substring, or None when no trimmed change
        /// can be produced.
        /// </summary>
        private static Option<(Range Range, string Text)> CompactChanges(string wholeText,
            Range originalRange,
            string originalReplacementText)
        {
            // A range running past the end of the text cannot be compared.
            if (wholeText.Length < originalRange.Start + originalRange.Length)
            {
                return None;
            }

            var ops = Diff.Compare(
                wholeText.Substring(originalRange.Start, originalRange.Length),
                originalReplacementText);

            // range holds offsets within the covered substring and is shifted by
            // originalRange.Start below. rangeFromOriginal is used as offsets into the replacement
            // text.
            var range = Diff.RangeOfChanges(ops);
            var rangeFromOriginal = Diff.RangeFromOriginal(ops);

            // Both ranges being empty means the diff found nothing to change.
            if (range.IsEmpty && rangeFromOriginal.IsEmpty)
            {
                return None;
            }

            // A region ending at or beyond the replacement's length is logged and rejected, so the
            // caller falls back to the untrimmed change.
            if (rangeFromOriginal.End >= originalReplacementText.Length)
            {
                _logger.Error("Mismatching text and delta in TouchTypist apply.");
                return None;
            }

            // Example: originalRange starting at 100 with range 3..5 gives the absolute range
            // 103..105.
            return Some((new Range(originalRange.Start + range.Start, originalRange.Start + range.End),
                originalReplacementText.Substring(rangeFromOriginal.Start, rangeFromOriginal.Length)));
        }

        /// <summary>
        /// Applies the service's rebased positions to the cached previews, the active reverts and
        /// the pending change range.
        /// </summary>
        private void RebaseRenderables(IChangeSet<TouchTypistRenderable, string> changes)
        {
            _previews.Edit(editor =>
            {
                changes.Iter(change =>
                {
                    var previewRendarable = change.Current as TouchTypistPreviewRenderable;
                    if (previewRendarable is not null)
                    {
                        // Only previews still in the cache are updated, so a rebase does not
                        // re-add one that was already applied, dismissed or cleared.
                        _previews
                            .Lookup(previewRendarable.Preview.Id)
                            .ToOption()
                            .Iter(_ =>
                            {
                                editor.AddOrUpdate((previewRendarable.Preview, previewRendarable.TextRevision));
                            });
                    }
                });
            });

            _activeReverts.Edit(editor =>
            {
                changes.Iter(change =>
                {
                    var revertRenderable = change.Current as TouchTypistRevertRenderable;
                    if (revertRenderable is not null)
                    {
                        var revertId = revertRenderable.Revert.Id;

                        // Removal renderables drop the revert. Any other reason updates the
                        // revert's position and revision only if it is still active, and keeps its
                        // IsOld and Generation.
                        if (change.Reason == ChangeReason.Remove)
                        {
                            _activeReverts.Remove(revertId);
                            editor.Remove(revertId);
                        }
                        else
                        {
                            _activeReverts.Lookup(revertId).ToOption()
                                .Iter(ar =>
                                    editor.AddOrUpdate(ar with
                                    {
                                        Reversion = revertRenderable.Revert,
                                        TextRevision = revertRenderable.TextRevision
                                    }));
                        }
                    }
                });
            });

            // When several change-range renderables arrive, the last one in the set wins.
            changes.Iter(change =>
            {
                var changeRange = change.Current as TouchTypistChangeRangeRenderable;
                if (changeRange is not null)
                {
                    _currentChangeRange = Some(changeRange.RangeOfChange);
                }
            });
        }

        private void UpdateTouchTypist(TouchTypistSuggestion suggestion)
        {
            _currentTouchTypist = suggestion.TouchTypistId;

            // The count property is seeded with the suggestion's preview count. The first
            // CountChanged emission is skipped, and later emissions track the cache.
            var lengthCurrent = _previews.CountChanged
                .Skip(1)
                .Select(c => (uint)c)
                .AsDisposableProperty((uint)suggestion.Previews.Count);

            // Choose(identity) drops None values, so the property keeps the last non-None change
            // text. It is seeded with the scope text, or empty.
            var currentChangeText = _currentChangeText
                .Choose(identity)
                .AsDisposableProperty(suggestion.TextScope.Text.IfNone(string.Empty));

            // The state is set before the text scope and previews are loaded, so the two
            // properties above then follow those updates.
            _typistState.Set(new TouchTypistSuggestedState(suggestion.CorrelationId, lengthCurrent,
                currentChangeText));

            UpdateTextScope(suggestion.TextScope);
            UpdatePreviews(suggestion.Previews);
        }

        private void UpdateTextScope(TouchTypistTextScope textScope)
        {
            // Replaces any change range left over from an earlier rebase.
            _currentChangeText.Set(textScope.Text);
            _currentChangeRange = textScope.Scope;

            _currentTextScope = textScope;
        }

        private void UpdatePreviews(Seq<TouchTypistPreview> previews)
        {
            // Both branches clear the cache, and the empty case also logs it.
            if (previews.IsEmpty)
            {
                _previews.Clear();

                _logger.DebugTagged(LoggerTags.TouchTypist, LoggerTags.ExpectedUnexpected,
                    "Received a zero Previews from TouchTypist.");
                return;
            }

            _previews.Clear();

            // Each preview is stamped with the current text revision, and all of them are added in
            // one batch.
            _previews.Edit(updater => { previews.Iter(preview => updater.AddOrUpdate((preview, _currentText.Value.Revision))); });
        }

        /// <summary>
        /// Picks the first paragraph that intersects the selection. Returns None when there are no
        /// paragraphs or none of them intersect.
        /// </summary>
        private Option<Range> GetCurrentParagraphRangeFromText(Range currentSelection, VersionableText text)
        {
            var paragraphs = text.Paragraphs;
            return (from paragraphsInternal in paragraphs.Any() ? Some(paragraphs) : None
                from paragraph in paragraphsInternal.Find(p => p.Intersection(currentSelection).IsSome)
                select paragraph);
        }

        private void TextModified(VersionableText text)
        {
            // Edits that come from neither the typist nor the system drop the previews and return
            // the state to idle. Typist and system edits keep them.
            if (text.IsNotTouchTypistOrSystemChange())
            {
                _previews.Clear();
                _typistState.Set(new TouchTypistIdleState());
            }

            // Each active revert ages, and its generation rises only when the paragraph count
            // differs from the previous change. Example: generation 0 with a count going from 3 to
            // 4 becomes 1, and the revert stays, marked old. A later change from 4 to 5 gives 2,
            // and the revert is removed. With equal counts it is only marked old.
            _activeReverts.Edit(updater => { updater.Items.ToSeq().Iter(rh =>
            {
                var generation = text.Paragraphs.Count != _previousNumberOfParagraphs
                    ? rh.Generation + 1
                    : rh.Generation;

                if (generation >= 2)
                {
                    updater.Remove(rh.Reversion.Id);
                }
                else
                {
                    updater.AddOrUpdate(rh with { IsOld = true, Generation = generation });
                }

            });
            
            // Stored inside the edit after every revert is processed, so the comparisons above
            // used the previous count.
            _previousNumberOfParagraphs = text.Paragraphs.Count;
            });
        }

        private void SelectionChanged(Range range)
        {
            // Selection moves during non-user text changes are ignored.
            if (_currentText.Value.IsNotUserChange())
            {
                return;
            }

            // Any non-empty selection cancels the suggestion.
            if (range.Length != 0)
            {
                _previews.Clear();
                _typistState.Set(new TouchTypistIdleState());
                return;
            }

            // A caret outside the current scope also cancels it. With no scope,
            // IsOutSideOfCurrentTextRange returns false and the state is kept.
            if (IsOutSideOfCurrentTextRange(range))
            {
                _previews.Clear();
                _typistState.Set(new TouchTypistIdleState());
            }
        }

        /// <summary>
        /// True only when a text scope exists and the range does not intersect its Scope.
        /// </summary>
        private bool IsOutSideOfCurrentTextRange(Range range)
        {
            return _currentTextScope
                .Map(textScope =>
                {
                    return range.Intersection(textScope.Scope).IsSome is false;
                })
                .IfNone(false);
        }
    }
}
