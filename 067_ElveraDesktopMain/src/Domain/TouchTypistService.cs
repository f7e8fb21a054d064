using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.TouchTypist;
using Elvera.Domain.TextChecking.TouchTypist.Enums;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.TouchTypist.Protocol;
using LanguageExt;
using static LanguageExt.Prelude;
using Range = Elvera.Common.Data.Range;
using Protocol = Elvera.TouchTypist.Protocol;

namespace Elvera.Desktop.Main.Domain
{
    /// <summary>
    /// The touch typist's exchange with the checking service over the field's checking session:
    /// the session sends the whole text with each revision, so a trigger names only the range of
    /// it to rewrite. Shown previews and reverts move with later edits of the text.
    /// </summary>
    public sealed class TouchTypistService : ITouchTypistService
    {
        private const string ChangeRangeKey = "change";
        private static readonly ILogger _logger = LoggingManager.GetLogger<TouchTypistService>();
        private readonly ICapiSession _session;
        private readonly IObservable<VersionableText> _textChanges;
        private readonly Subject<TouchTypistSuggestion> _suggestions = new Subject<TouchTypistSuggestion>();
        private readonly SourceCache<TouchTypistRenderable, string> _renderables = new SourceCache<TouchTypistRenderable, string>(KeyOf);
        private IDisposable _textSubscription;
        private VersionableText _text;

        public TouchTypistService(ICapiSession session, IObservable<VersionableText> textChanges)
        {
            _session = session;
            _textChanges = textChanges;
        }

        public IObservable<TouchTypistSuggestion> TouchTypistSuggestion => _suggestions;

        public IObservable<IChangeSet<TouchTypistRenderable, string>> TouchTypistRebased => _renderables.Connect();

        public IObservable<TextRevision> TextFullySent => _textChanges.Select(text => text.Revision);

        /// <summary>
        /// The session sends each revision whole, so no text is ever sent in part.
        /// </summary>
        public IObservable<Range> TextPartialySent => Observable.Never<Range>();

        public void Start()
        {
            Stop();
            _session.TouchTypistMessageReceived += OnMessage;
            _textSubscription = _textChanges.Subscribe(Rebase);
        }

        public void Stop()
        {
            _session.TouchTypistMessageReceived -= OnMessage;
            _textSubscription?.Dispose();
            _textSubscription = null;
            _renderables.Clear();
        }

        public void SendTriggerMessage(string correlationId, Range range, Option<TextRevision> textRevision)
        {
            Send(new MessageTrigger { CorrelationId = correlationId, TextScope = new Interval { S = range.Start, E = range.End }, Mode = Mode.Rewrite });
        }

        public void SendTouchTypistActionFeedback(TouchTypistId touchTypistId, TouchTypistActionPayload payload)
        {
            switch (payload)
            {
                case ApplyPayload apply:
                    Send(new MessageApply
                    {
                        TouchTypistId = touchTypistId.Value, Timings = Timings(apply.Timings), ClientTimestamp = DateTimeOffset.UtcNow,
                        PostApplySuppressMode = PostApplySuppressMode.All,
                        Location = apply.Location == TouchTypistActionLocation.Hint ? ActionLocation.Hotkey : ActionLocation.Card,
                    });
                    break;
                case AppearedPayload appeared:
                    Send(new MessageAppeared { TouchTypistId = touchTypistId.Value, Timings = Timings(appeared.Timings), ClientTimestamp = DateTimeOffset.UtcNow });
                    break;
                default:
                    _logger.Debug("The desktop does not send the touch typist's {0}", payload.GetType().Name);
                    break;
            }
        }

        public void IncludeRevertsInRebasing(Seq<TouchTypistRevert> reverts, TextRevision textRevision)
        {
            _renderables.AddOrUpdate(reverts.Map(revert => (TouchTypistRenderable)new TouchTypistRevertRenderable(revert, textRevision)));
        }

        private void Send(Protocol.Message message)
        {
            _session.SendTouchTypistMessage(System.Text.Json.JsonSerializer.Serialize(message));
        }

        private void OnMessage(string json)
        {
            if (System.Text.Json.JsonSerializer.Deserialize<Protocol.Message>(json) is not MessageResult result)
            {
                return;
            }

            var text = _text?.Value ?? "";
            var revision = _text?.Revision ?? new TextRevision(0);
            var reverts = (result.Reverts ?? new List<Revert>()).ToDictionary(revert => revert.RevertId);
            var previews = (result.Previews ?? new List<Preview>())
                .Select(preview => ToPreview(preview, text, reverts.TryGetValue(preview.RevertId, out var revert) ? Some(revert) : None))
                .ToSeq();
            var scope = new Range(result.TextScope?.S ?? 0, result.TextScope?.E ?? 0);
            _renderables.Edit(updater =>
            {
                updater.Clear();
                updater.AddOrUpdate(new TouchTypistChangeRangeRenderable(scope));
                updater.AddOrUpdate(previews.Map(preview => (TouchTypistRenderable)new TouchTypistPreviewRenderable(preview, revision)));
            });
            _suggestions.OnNext(new TouchTypistSuggestion(new TouchTypistCorrelationId(result.CorrelationId), new TouchTypistId(result.TouchTypistId),
                new TouchTypistTextScope(Optional(result.Text), None, scope), previews));
        }

        private static TouchTypistPreview ToPreview(Preview preview, string text, Option<Revert> revert)
        {
            var begin = preview.Position?.S ?? 0;
            var end = preview.Position?.E ?? 0;
            var delta = new QuillDelta();
            if (end > begin && end <= text.Length)
            {
                delta.Operations.Add(new QuillOperation(QuillOperationType.Delete, text.Substring(begin, end - begin)));
            }

            delta.Operations.Add(new QuillOperation(QuillOperationType.Insert, preview.Replacement ?? ""));
            return new TouchTypistPreview(preview.Id, begin, end, preview.Replacement ?? "", delta,
                Optional(preview.Highlight).Map(highlight => new TouchTypistHighlight { Start = highlight.S, End = highlight.E }),
                revert.Map(r => new TouchTypistRevert(new TouchTypistRevertId(r.RevertId), r.HighlightBegin, r.HighlightEnd, r.Text)));
        }

        /// <summary>
        /// Moves what is shown after an edit by the edit's length and drops what the edit changed;
        /// the range of the rewrite grows or shrinks with an edit inside it.
        /// </summary>
        private void Rebase(VersionableText text)
        {
            var before = _text?.Value;
            _text = text;
            if (before == null || before == text.Value)
            {
                return;
            }

            var prefix = 0;
            while (prefix < before.Length && prefix < text.Value.Length && before[prefix] == text.Value[prefix])
            {
                prefix++;
            }

            var suffix = 0;
            while (suffix < before.Length - prefix && suffix < text.Value.Length - prefix
                   && before[before.Length - 1 - suffix] == text.Value[text.Value.Length - 1 - suffix])
            {
                suffix++;
            }

            var editEnd = before.Length - suffix;
            var delta = text.Value.Length - before.Length;
            int? Move(int begin, int end) => end <= prefix ? 0 : begin >= editEnd ? delta : (int?)null;
            _renderables.Edit(updater =>
            {
                foreach (var renderable in updater.Items.ToList())
                {
                    switch (renderable)
                    {
                        case TouchTypistPreviewRenderable preview when Move(preview.Preview.Begin, preview.Preview.End) is { } shift:
                            updater.AddOrUpdate(new TouchTypistPreviewRenderable(preview.Preview.ShiftBy(shift), text.Revision));
                            break;
                        case TouchTypistRevertRenderable revert when Move(revert.Revert.HighlightBegin, revert.Revert.HighlightEnd) is { } shift:
                            updater.AddOrUpdate(new TouchTypistRevertRenderable(revert.Revert.ShiftBy(shift), text.Revision));
                            break;
                        case TouchTypistChangeRangeRenderable change:
                            var range = change.RangeOfChange;
                            updater.AddOrUpdate(new TouchTypistChangeRangeRenderable(new Range(range.Start > prefix ? range.Start + delta : range.Start,
                                range.End >= editEnd ? range.End + delta : Math.Max(range.Start, Math.Min(range.End, prefix)))));
                            break;
                        default:
                            updater.Remove(KeyOf(renderable));
                            break;
                    }
                }
            });
        }

        private static IList<Timing> Timings(Seq<TouchTypistEventTiming> timings) =>
            timings.Choose(timing => from start in EventOf(timing.From)
                                     from end in EventOf(timing.To)
                                     select new Timing { From = start, To = end, Duration = timing.Duration })
                .ToList();

        private static Option<Event> EventOf(TouchTypistEvent touchTypistEvent) => touchTypistEvent switch
        {
            TouchTypistEvent.WritingStopped => Event.WritingStopped,
            TouchTypistEvent.Triggered => Event.TouchTypistTrigger,
            TouchTypistEvent.HintShown => Event.TouchTypistShown,
            TouchTypistEvent.ApplyTriggered => Event.TouchTypistApply,
            TouchTypistEvent.SuggestionSkipped => Event.TouchTypistSkip,
            _ => None,
        };

        private static string KeyOf(TouchTypistRenderable renderable) => renderable switch
        {
            TouchTypistPreviewRenderable preview => "preview:" + preview.Preview.Id,
            TouchTypistRevertRenderable revert => "revert:" + revert.Revert.Id.Value,
            _ => ChangeRangeKey,
        };
    }
}
