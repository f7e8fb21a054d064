using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Main.Controllers.TouchTypist.Providers;
using Elvera.Desktop.Main.Settings;
using Elvera.Env.Audio.Playback;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.QuillDelta;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Env.Keyboard;
using LanguageExt;
using PInvoke.StandIn;
using UIAutomationClient;
using UIAutomationClient.StandIn;
using Xunit;
using static LanguageExt.Prelude;
using Keys = System.Windows.Forms.Keys;
using ModifierKeys = System.Windows.Input.ModifierKeys;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The touch typist of an attached stand-in field, as the composition makes it: typing in the
    /// field triggers a rewrite of its paragraph from the checking stand-in, the hint shows while it
    /// is suggested and its hotkey applies the rewrite to the field, with the accessibility
    /// experience only once the two-stage review is accepted. The review card is played by the fake
    /// window factory; the hotkey is pressed on the stand-in keyboard, through the app's keyboard hook.
    /// </summary>
    public class TouchTypistTests : IDisposable
    {
        private static readonly KeyboardKey ApplyKey = new KeyboardShortcutProvider().TouchTypistApplyShortcut;
        private static readonly (ModifierKeys Modifier, Keys Key)[] ModifierKeysDown =
            { (ModifierKeys.Alt, Keys.Menu), (ModifierKeys.Control, Keys.ControlKey), (ModifierKeys.Shift, Keys.ShiftKey), (ModifierKeys.Windows, Keys.LWin) };

        private readonly DesktopAppHost _host = new DesktopAppHost();
        private UiNode _field;

        public void Dispose() => _host.Dispose();

        private async Task<OverlayModeContext> AttachAsync()
        {
            _host.Settings.Features["IsAnyTouchTypistGateEnabled"] = true;
            await _host.StartAsync();
            _field = _host.AddField("i saw the the cat");
            _field.Select(_field.Text.Length, 0);
            UiDesktop.Focus(_field);
            _host.WaitFor(() => _host.App.OverlayModeController.Context.IsSome, "attached");
            _host.WaitFor(() => _host.Checking.ReceivedOf("submit_ot").Any(), "text sent");
            return _host.App.OverlayModeController.Context.IfNoneUnsafe(() => null);
        }

        /// <summary>
        /// Attaches to the field and types its paragraph's end, until the rewrite's hint shows.
        /// </summary>
        private async Task<TouchTypistHintViewModel> TypeUntilTheHintShowsAsync()
        {
            var context = await AttachAsync();
            _field.Type(".");
            _host.WaitFor(() => _host.Checking.ReceivedOf("submit_ot").Count == 2, "first key sent");
            _field.Type(" ");
            _host.WaitFor(() => Hint(context)?.IsHintVisible == true, "hint");
            return Hint(context);
        }

        /// <summary>
        /// Presses the apply shortcut, with the other keys held too; true when the app kept it from the field's app.
        /// </summary>
        private static bool PressApplyKey(params Keys[] alsoHeld) =>
            !WindowManager.PressKey((int)Enum.Parse(typeof(Keys), ApplyKey.Key.ToString()), ModifierKeysDown
                .Where(modifier => ApplyKey.Modifiers.HasFlag(modifier.Modifier)).Select(modifier => modifier.Key)
                .Concat(alsoHeld).Select(key => (int)key).ToArray());

        private static TouchTypistHintViewModel Hint(OverlayModeContext context) =>
            context.FluidWindowViewModel.HighlightOverlayViewModel.Groups.OfType<TouchTypistHintViewModel>().SingleOrDefault();

        [Fact]
        public async Task HotkeyAppliesTheStandInsRewriteOnlyOnceTheTwoStageReviewIsAccepted()
        {
            _host.Settings.Features["IsTouchTypistAccessibilityExperienceEnabled"] = true;
            var hint = await TypeUntilTheHintShowsAsync();
            _host.WaitFor(() => hint.NumberOfFixes == 2u, "the stand-in's two fixes");
            Assert.Single(_host.Checking.ReceivedOf("touch_typist:trigger"));

            // Cancelled in the review: nothing applied, the hint and its hotkey stay.
            Assert.True(PressApplyKey());
            _host.WaitFor(() => _host.Windows.TwoStageReview.Shown.Count == 1, "the review shown");
            // The trigger's range is the paragraph as the facade last saw it, with or without the keys just typed.
            var shown = _host.Windows.TwoStageReview.Shown.Single();
            Assert.Equal("i saw the the cat. ", shown.Paragraph);
            Assert.StartsWith("I saw the cat", shown.Replacement);
            Assert.Equal("i saw the the cat. ", _field.Text);
            Assert.True(hint.IsHintVisible);

            _host.Windows.TwoStageReview.Accept = true;
            Assert.True(PressApplyKey());
            _host.WaitFor(() => _field.Text == "I saw the cat. ", "rewrite applied");
            Assert.Equal(2, _host.Windows.TwoStageReview.Shown.Count);
            _host.WaitFor(() => _host.Checking.ReceivedOf("touch_typist:apply").Any(), "apply reported");
            Assert.False(PressApplyKey());
        }

        [Fact]
        public async Task WithoutTheAccessibilityExperienceTheHotkeyAppliesAtOnce()
        {
            await TypeUntilTheHintShowsAsync();

            // With Ctrl held it is another key, which the field's app gets.
            Assert.False(PressApplyKey(Keys.ControlKey));
            Assert.True(PressApplyKey());
            _host.WaitFor(() => _field.Text == "I saw the cat. ", "rewrite applied");
            Assert.Empty(_host.Windows.TwoStageReview.Shown);
        }

        [Fact]
        public async Task ARewriteMadeForAnEarlierTextIsNotWrittenIntoTheField()
        {
            var context = await AttachAsync();
            var editor = new EditFieldEditor(context.EditFieldController);
            var revision = context.EditFieldController.Text.CurrentText.Revision;
            _field.Type(".");
            _host.WaitFor(() => context.EditFieldController.Text.CurrentText.Revision != revision, "typed");

            var result = await editor.ReplaceTextRange("I", revision, new Range(0, 1), ApplyChangesSource.TouchTypistHotkey);

            Assert.True(result.IsLeft);
            Assert.Equal("i saw the the cat.", _field.Text);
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
        public void ReviewDiffPutsAPureInsertionRightAfterTheParagraphsUnchangedText()
        {
            var operations = new TwoStageReviewDiffGenerator().GenerateDiff("big", "", Some("I saw "), Some("."));

            Assert.Equal(new[] { "Copy 0 \"I saw \"", "Insert 6 \"big\"", "Copy 6 \".\"" },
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
    }
}
