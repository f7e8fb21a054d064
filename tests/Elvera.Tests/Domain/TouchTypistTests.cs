using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using Elvera.Common.Abstractions;
using Elvera.Common.Data;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive;
using Elvera.Domain.Application.Attachment;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.Models.Transforms;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Storage;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Domain.TextChecking.TouchTypist;
using Elvera.Utils;
using LanguageExt;
using Xunit;
using static LanguageExt.Prelude;
using Range = Elvera.Common.Data.Range;
using Unit = LanguageExt.Unit;

namespace Elvera.Tests.Domain
{
    public class TouchTypistTests
    {
        [Fact]
        public async Task ParagraphChangeYieldsPreviewThatAppliesAndReverts()
        {
            var world = new World("I has an apple");
            var revert = new TouchTypistRevert(new TouchTypistRevertId(1), 2, 6, "has");
            var facade = TypeAndSuggest(world, Some(revert));
            Assert.Equal(Some(new TextRevision(2)), world.Service.Triggers.Single().Revision);

            Assert.IsType<TouchTypistSuggestedState>(facade.TouchTypistState.Value);
            Assert.Equal(1u, facade.PreviewCount.Value);
            Assert.Contains(world.Editor.Ranges.Values, r => r.ContextualRange.Source is TouchTypistPreviewSource s && s.Preview == world.Preview);

            Assert.True(await facade.ApplyText());
            Assert.Equal("I have an apple.", world.Editor.Text.Value.Value);
            Assert.Equal(new Range(4, 5), world.Editor.Replaced.Single());
            var shownRevert = world.Editor.Ranges.Values.Select(r => r.ContextualRange.Source).OfType<TouchTypistReversionSource>().Single();
            Assert.Equal(revert, shownRevert.Reversion);

            Assert.True((await facade.ApplyReversion(revert)).IsRight);
            Assert.Equal("I has an apple.", world.Editor.Text.Value.Value);
            Assert.Equal(FeedbackOrigin.TouchTypistRevert, world.Editor.Origins.Single());
            Assert.Empty(world.Editor.Ranges.Values.Select(r => r.ContextualRange.Source).OfType<TouchTypistReversionSource>());
            facade.Dispose();
        }

        [Fact]
        public async Task PreviewThatTheEditorRefusesStaysShown()
        {
            var world = new World("I has an apple");
            var facade = TypeAndSuggest(world, None);
            var preview = world.Preview;

            world.Editor.Refuse = true;
            Assert.Equal("editor busy", (await facade.ApplyPreview(preview)).LeftToSeq().Single());
            Assert.Equal(1u, facade.PreviewCount.Value);

            world.Editor.Refuse = false;
            Assert.True((await facade.ApplyPreview(preview)).IsRight);
            Assert.Equal("I have an apple.", world.Editor.Text.Value.Value);
            Assert.Equal(0u, facade.PreviewCount.Value);
            facade.Dispose();
        }

        [Fact]
        public void SnoozeIsKeptForTheAppUntilItEnds()
        {
            var world = new World("text");
            var facade = world.CreateFacade();
            facade.Start();
            Assert.Equal(1, world.Service.Starts);

            facade.Snooze();
            facade.Start();
            Assert.False(facade.IsEnabled);
            var other = world.CreateFacade();
            other.Start();
            Assert.False(other.IsEnabled);
            Assert.Equal(1, world.Service.Starts);

            world.Clock.UtcNow = world.Clock.UtcNow.AddMinutes(61);
            other.Start();
            Assert.True(other.IsEnabled);
            Assert.Equal(2, world.Service.Starts);

            other.DisableInApp();
            world.Clock.UtcNow = world.Clock.UtcNow.AddDays(30);
            world.CreateFacade().Start();
            Assert.Equal(2, world.Service.Starts);
        }

        /// <summary>
        /// The user ends the paragraph with a full stop; once the facade asks, the service suggests
        /// "have" for "has" (at 2..5), with the given revert.
        /// </summary>
        private static ITouchTypistFacade TypeAndSuggest(World world, Option<TouchTypistRevert> revert)
        {
            var facade = world.CreateFacade();
            facade.Start();
            Thread.Sleep(300);
            world.Editor.Type("I has an apple.");
            var trigger = WaitFor(() => world.Service.Triggers.FirstOrDefault());
            world.Preview = new TouchTypistPreview(1, 2, 5, "have", new QuillDelta(), Some(new TouchTypistHighlight { Start = 2, End = 5 }), revert);
            world.Service.Suggestions.OnNext(new TouchTypistSuggestion(new TouchTypistCorrelationId(trigger.CorrelationId),
                new TouchTypistId(7), new TouchTypistTextScope(Some("I have an apple."), None, new Range(0, 15)), Seq1(world.Preview)));
            return facade;
        }

        private static T WaitFor<T>(Func<T> probe)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < deadline)
            {
                var value = probe();
                if (!EqualityComparer<T>.Default.Equals(value, default))
                {
                    return value;
                }

                Thread.Sleep(20);
            }

            throw new TimeoutException();
        }

        private sealed class World : ITouchTypistSettings, IEditingContext, IObservableGlobals, ICommonPersistentStorageFactory, ICommonPersistentStorage, IAthenaRangesPatcher
        {
            private readonly Dictionary<string, (object Value, Option<DateTime> Expiry)> _stored = new();

            public World(string text)
            {
                Editor = new Editor(text);
            }

            public Editor Editor { get; }
            public Service Service { get; } = new Service();
            public Clock Clock { get; } = new Clock();
            public TouchTypistPreview Preview { get; set; }

            public ITouchTypistFacade CreateFacade() =>
                new TouchTypistFacade(Editor, this, Service, this, Editor.Text, this, this, Clock, new TaskRunner(), this);

            public bool IsTouchTypistEnabled => true;
            public bool IsNewTriggerEnabled => true;
            public bool IsTouchTypistTcFixesEnabledAll => true;
            public bool IsTouchTypistProminentTooltipEnabled => true;
            public bool IsTouchTypistApplyStopActiveFixEnabled => false;
            public TriggerOperationMode TriggerOperationMode => TriggerOperationMode.TriggerFullRange;

            public string ApplicationName => "notes.exe";
            public Option<string> Domain => None;
            public Option<Uri> Url => None;
            public string ElementUniqueId => "field";
            public Option<string> DocumentId => None;
            public bool IsDemoDocument => false;

            public IScheduler Scheduler => DefaultScheduler.Instance;

            public ICommonPersistentStorage GetOrCreateStorage(string name) => this;

            public Option<T> Retrieve<T>(string key) =>
                _stored.TryGetValue(key, out var entry) && entry.Expiry.Map(e => e > Clock.UtcNow).IfNone(true)
                    ? Some((T)entry.Value)
                    : None;

            public void Save<T>(string key, T value, Option<DateTime> expiresAtUtc) => _stored[key] = (value, expiresAtUtc);

            public (IObservableCache<ContextualRangeWithRedrawPriority, string> Ranges, IDisposable Cleanup) PatchRanges(
                IObservable<IChangeSet<ContextualRangeWithRedrawPriority, string>> ranges)
            {
                var cache = ranges.AsObservableCache();
                return (cache, cache);
            }
        }

        private sealed class Clock : IDateTimeProvider
        {
            public DateTime UtcNow { get; set; } = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            public TimeSpan TimeSinceAppStart => TimeSpan.Zero;
        }

        private sealed class Service : ITouchTypistService
        {
            public readonly Subject<TouchTypistSuggestion> Suggestions = new();
            public readonly List<(string CorrelationId, Range Range, Option<TextRevision> Revision)> Triggers = new();
            public int Starts;

            public IObservable<TouchTypistSuggestion> TouchTypistSuggestion => Suggestions;
            public IObservable<IChangeSet<TouchTypistRenderable, string>> TouchTypistRebased { get; } = new Subject<IChangeSet<TouchTypistRenderable, string>>();
            public IObservable<TextRevision> TextFullySent { get; } = new Subject<TextRevision>();
            public IObservable<Range> TextPartialySent { get; } = new Subject<Range>();
            public void Start() => Starts++;
            public void Stop() { }
            public void SendTriggerMessage(string correlationId, Range range, Option<TextRevision> textRevision) =>
                Triggers.Add((correlationId, range, textRevision));
            public void SendTouchTypistActionFeedback(TouchTypistId touchTypistId, TouchTypistActionPayload payload) { }
            public void IncludeRevertsInRebasing(Seq<TouchTypistRevert> reverts, TextRevision textRevision) { }
        }

        private sealed class Editor : IEditor
        {
            private readonly BehaviorSubject<Range> _selection;

            public Editor(string text)
            {
                Text = new ObservableProperty<VersionableText>(new VersionableText(text, new TextRevision(1), new TextChangeOriginByUser()));
                _selection = new BehaviorSubject<Range>(new Range(text.Length, text.Length));
                RangesChanged = Observer.Create<IChangeSet<ContextualRangeWithRedrawPriority, string>>(changes =>
                {
                    lock (Ranges)
                    {
                        foreach (var change in changes)
                        {
                            if (change.Reason == ChangeReason.Remove) Ranges.Remove(change.Key);
                            else Ranges[change.Key] = change.Current;
                        }
                    }
                });
            }

            public ObservableProperty<VersionableText> Text { get; }
            public Dictionary<string, ContextualRangeWithRedrawPriority> Ranges { get; } = new();
            public List<Range> Replaced { get; } = new();
            public List<FeedbackOrigin> Origins { get; } = new();
            public bool Refuse { get; set; }

            public IObservable<Range> Selection => _selection;
            public IObserver<IChangeSet<ContextualRangeWithRedrawPriority, string>> RangesChanged { get; }

            public void Type(string text)
            {
                Write(text, new TextChangeOriginByUser());
                _selection.OnNext(new Range(text.Length, text.Length));
            }

            public Task<Either<string, TextReplacementResult>> ReplaceTextRange(string text, TextRevision revision, Range range, ApplyChangesSource source)
            {
                Replaced.Add(range);
                Write(Text.Value.Value.Remove(range.Start, range.Length).Insert(range.Start, text), new TextChangeOriginByTouchTypist());
                return Task.FromResult(Right<string, TextReplacementResult>(new TextReplacementResult(TextReplacementStatus.Success)));
            }

            public Task SetSelection(Range range, CursorRepositionDirection direction)
            {
                _selection.OnNext(range);
                return Task.CompletedTask;
            }

            public Task<Either<string, ApplyChangesResult>> ApplyChanges(Suggestion suggestion, FeedbackOrigin origin)
            {
                if (Refuse)
                {
                    return Task.FromResult(Left<string, ApplyChangesResult>("editor busy"));
                }

                Origins.Add(origin);
                var range = suggestion.Range;
                Write(Text.Value.Value.Remove(range.Start, range.Length).Insert(range.Start, suggestion.Replacement), new TextChangeOriginByTouchTypist());
                return Task.FromResult(Right<string, ApplyChangesResult>(new ApplyChangesResult(new TextReplacementResult(TextReplacementStatus.Success))));
            }

            private void Write(string text, TextChangeOrigin origin) =>
                Text.Set(new VersionableText(text, new TextRevision(Text.Value.Revision.Version + 1), origin));
        }
    }
}
