using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Elvera.Common.Reactive;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Main.Controllers.TouchTypist.Providers;
using Elvera.Desktop.Main.Settings;
using Elvera.Env.Audio.Playback;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Models.Suggestions.TouchTypist;
using Elvera.Domain.QuillDelta;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.TouchTypist;
using Elvera.Env.Keyboard;
using LanguageExt;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;
using static LanguageExt.Prelude;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The touch typist of an attached stand-in field, as the composition makes it: the hint shows
    /// while a rewrite is suggested and its hotkey applies the rewrite, with the accessibility
    /// experience on only once the two-stage review is accepted. The field's facade is played by the
    /// test (the program makes none yet), the review card by the fake window factory and the
    /// keyboard hook by pressing through the app's hotkey notifier.
    /// </summary>
    public class TouchTypistTests : IDisposable
    {
        private static readonly KeyboardKey Tab = new KeyboardKey(Key.Tab, ModifierKeys.None);

        private readonly DesktopAppHost _host = new DesktopAppHost();
        private UiNode _window;
        private UiNode _field;

        public void Dispose()
        {
            if (_window != null)
            {
                _window.Remove(_field);
                UiDesktop.Root.Remove(_window);
            }

            _host.Dispose();
        }

        private async Task<OverlayModeContext> AttachAsync()
        {
            await _host.StartAsync();
            _window = UiDesktop.Root.Add(new UiNode(UIA_ControlTypeIds.UIA_WindowControlTypeId, "Notes", "NotesWindow") { ProcessId = 1 });
            _field = _window.Add(new UiNode(UIA_ControlTypeIds.UIA_EditControlTypeId, "Body", "Edit")
            {
                ProcessId = 1,
                Text = "I saw teh cat.",
                BoundingRectangle = new tagRECT { left = 100, top = 100, right = 500, bottom = 140 },
            });
            UiDesktop.Focus(_field);
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (_host.App.OverlayModeController.Context.IsNone && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(20);
            }

            return _host.App.OverlayModeController.Context.IfNoneUnsafe(() => throw new TimeoutException("not attached"));
        }

        private static TouchTypistSuggestedState Suggested() =>
            new TouchTypistSuggestedState(new TouchTypistCorrelationId("c1"), new ObservableProperty<string>("the"),
                new ObservableProperty<string>("I saw teh cat."), new Range(6, 9));

        private static TouchTypistHintViewModel Hint(OverlayModeContext context) =>
            context.FluidWindowViewModel.HighlightOverlayViewModel.Groups.OfType<TouchTypistHintViewModel>().SingleOrDefault();

        [Fact]
        public async Task HotkeyAppliesTheRewriteOnlyOnceTheTwoStageReviewIsAccepted()
        {
            _host.Settings.Features["IsTouchTypistAccessibilityExperienceEnabled"] = true;
            var context = await AttachAsync();
            var controller = context.TouchTypistController.Instance.RightToSeq().Single();
            var facade = new Facade();
            controller.Start(facade);

            facade.State.Set(new TouchTypistTriggeredState(new TouchTypistCorrelationId("c1")));
            Assert.True(Hint(context).IsLoadingAnimationVisible);
            facade.Previews.Set(2);
            facade.State.Set(Suggested());
            var hint = Hint(context);
            Assert.True(hint.IsHintVisible);
            Assert.Equal(2u, hint.NumberOfFixes);

            // Cancelled in the review: nothing applied, the hint and its hotkey stay.
            Assert.True(_host.App.HotkeyNotifier.OnKeyPressed(Tab));
            Assert.Equal(("the", "I saw teh cat.", new Range(6, 9)), _host.Windows.TwoStageReview.Shown.Single());
            Assert.Equal(0, facade.Applied);
            Assert.True(hint.IsHintVisible);

            _host.Windows.TwoStageReview.Accept = true;
            Assert.True(_host.App.HotkeyNotifier.OnKeyPressed(Tab));
            Assert.Equal(2, _host.Windows.TwoStageReview.Shown.Count);
            Assert.Equal(1, facade.Applied);
            Assert.True(hint.IsCheckVisible);
            Assert.Single(facade.Feedback.OfType<ApplyPayload>());
            Assert.False(_host.App.HotkeyNotifier.OnKeyPressed(Tab));

            facade.State.Set(new TouchTypistIdleState());
            Assert.Null(Hint(context));
            controller.Stop();
            Assert.True(facade.Stopped);
        }

        [Fact]
        public async Task WithoutTheAccessibilityExperienceTheHotkeyAppliesAtOnceAndARefusedRewriteKeepsTheHint()
        {
            var context = await AttachAsync();
            var controller = context.TouchTypistController.Instance.RightToSeq().Single();
            var facade = new Facade { FieldTakes = false };
            controller.Start(facade);
            facade.State.Set(Suggested());

            Assert.True(_host.App.HotkeyNotifier.OnKeyPressed(Tab));
            Assert.Equal(1, facade.Applied);
            Assert.True(Hint(context).IsHintVisible);
            Assert.False(Hint(context).IsCheckVisible);

            facade.FieldTakes = true;
            Assert.True(_host.App.HotkeyNotifier.OnKeyPressed(Tab));
            Assert.Equal(2, facade.Applied);
            Assert.True(Hint(context).IsCheckVisible);
            Assert.Empty(_host.Windows.TwoStageReview.Shown);
        }

        [Fact]
        public void ReviewDiffReplacesTheChangedWordBetweenTheParagraphsUnchangedText()
        {
            // Inserts stand before the next old token not yet taken, in the old paragraph's places.
            var operations = new TwoStageReviewDiffGenerator().GenerateDiff("the big", "teh cat", Some("I saw "), Some("."));

            Assert.Equal(new[] { "Copy 0 \"I saw \"", "Delete 6 \"teh\"", "Insert 9 \"the\"", "Copy 9 \" \"", "Delete 10 \"cat\"", "Insert 13 \"big\"", "Copy 13 \".\"" },
                operations.Select(operation => operation.ToString()));
        }

        [Fact]
        public void AScreenReaderHearsFourAnnouncementsThenOnlyTheSounds()
        {
            var sounds = new List<AudioResource>();
            var settings = new TouchTypistSettings(_host.Settings, _host.App.Features) { TouchTypistAccessibilityAnnouncements = 2 };
            var announcement = _host.Windows.CreateAccessibilityAnnouncementNotification(null);
            var shortcuts = new KeyboardShortcutProvider();
            var provider = new AccessibilityExperienceProvider(new Sounds(sounds), new ScreenReader(), announcement, settings, shortcuts,
                new AccessibilityMessageCreator(shortcuts));

            // Applied with nothing announced as available: no announcement.
            provider.MarkHotkeyApplied();
            provider.MarkSuggestionsAvailable(0);
            Assert.Empty(_host.Windows.Announcements);

            provider.MarkSuggestionsAvailable(3);
            provider.MarkHotkeyApplied();
            Assert.Equal(2, _host.Windows.Announcements.Count);
            Assert.Contains("3", _host.Windows.Announcements[1]);
            Assert.Equal(3u, DesktopSettings.Load(_host.Settings.FilePath).TouchTypistAccessibilityAnnouncements);

            provider.MarkSuggestionsAvailable(1);
            provider.MarkHotkeyApplied();
            provider.MarkSuggestionsAvailable(1);
            provider.MarkHotkeyApplied();
            Assert.Equal(4, _host.Windows.Announcements.Count);
            Assert.Equal(new[] { AudioResource.TouchTypistAvailable, AudioResource.TouchTypistApplied }, sounds.ToArray());
        }

        private sealed class ScreenReader : IAccessibilityStateProvider
        {
            public bool IsScreenReaderEnabled => true;
        }

        private sealed class Sounds : IAudioPlayer
        {
            private readonly List<AudioResource> _played;

            public Sounds(List<AudioResource> played) => _played = played;

            public void PlaySound(AudioResource audio) => _played.Add(audio);
        }

        /// <summary>
        /// The field's touch typist as the test plays it.
        /// </summary>
        private sealed class Facade : ITouchTypistFacade
        {
            public ObservableProperty<TouchTypistState> State { get; } = new ObservableProperty<TouchTypistState>(new TouchTypistIdleState());

            public ObservableProperty<uint> Previews { get; } = new ObservableProperty<uint>(0u);

            public bool FieldTakes { get; set; } = true;

            public int Applied { get; private set; }

            public bool Stopped { get; private set; }

            public List<TouchTypistActionPayload> Feedback { get; } = new List<TouchTypistActionPayload>();

            public IObservableProperty<TouchTypistState> TouchTypistState => State;

            public IObservableProperty<VersionableText> EditingTextChanges => null;

            public IObservableProperty<uint> PreviewCount => Previews;

            public bool IsEnabled => true;

            public void Start()
            {
            }

            public void Stop() => Stopped = true;

            public void Snooze()
            {
            }

            public void DisableInApp()
            {
            }

            public void SendTouchTypistActionFeedback(TouchTypistActionPayload payload) => Feedback.Add(payload);

            public Task<bool> ApplyText()
            {
                Applied++;
                return Task.FromResult(FieldTakes);
            }

            public Task<Either<string, Unit>> ApplyPreview(TouchTypistPreview preview) => throw new NotSupportedException();

            public Task<Either<string, Unit>> ApplyReversion(TouchTypistRevert reversion) => throw new NotSupportedException();

            public void DismissPreview(TouchTypistPreview preview) => throw new NotSupportedException();

            public void Dispose()
            {
            }
        }
    }
}
