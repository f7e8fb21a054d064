using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Utils;
using Elvera.Voice.AVI.Services.MainVoice;
using Elvera.Voice.AVI.Services.Recorder.Abstractions;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Transcription;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Visualization;
using Elvera.Voice.AVI.Services.Recorder.Recorder;
using Elvera.Voice.AVI.UI;
using Elvera.Voice.AVI.UI.RecordingFinished;
using LanguageExt;
using VoiceDevices;
using Xunit;
using static LanguageExt.Prelude;

namespace Elvera.Tests.UI
{
    /// <summary>
    /// The voice window: its view models, and the recorder over the stand-in microphone and
    /// speech-to-text service. Under Mono the view model cannot subscribe to a recording's streams
    /// (ObserveOnDispatcher needs WPF's DispatcherSynchronizationContext, which Mono leaves
    /// unimplemented), so the window's test records through a recorder without consumers and the
    /// streams are tested on the recorder itself.
    /// </summary>
    public class VoiceRecordingTests
    {
        private class BrowserSpy : IWebHelper
        {
            public List<string> Urls { get; } = new List<string>();

            public bool OpenUrlInBrowser(string url)
            {
                Urls.Add(url);
                return true;
            }
        }

        private class TrackerSpy : IVoiceBusinessMetricTracker
        {
            public int EditorClicks { get; private set; }

            public void VoiceOpenAIEditorClick() => EditorClicks++;
        }

        /// <summary>
        /// A recording whose length the test sets, with no streams to subscribe to.
        /// </summary>
        private class SilentRecorderService : IRecorderService, IRecorder
        {
            public event EventHandler IsRecordingChanged;

            public bool IsRecording { get; private set; }

            public Option<IRecorder> CurrentRecording { get; private set; }

            public Option<TranscriptionConsumer> Transcription => None;

            public Option<VisualizationConsumer> Visualization => None;

            public Option<TimeSpan> RecordingLength { get; set; } = Some(TimeSpan.Zero);

            public void StartRecording(RecordingSettings settings)
            {
                CurrentRecording = Some<IRecorder>(this);
                IsRecording = true;
                IsRecordingChanged?.Invoke(this, EventArgs.Empty);
            }

            public void StopRecording()
            {
                IsRecording = false;
                IsRecordingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void Window_toggles_recording_shows_the_time_and_the_finished_screen_opens_the_editor()
        {
            DispatcherThread.Run(() =>
            {
                var recorder = new SilentRecorderService();
                var browser = new BrowserSpy();
                var tracker = new TrackerSpy();
                var window = new VoiceRecordingWindowViewModel(new MainVoiceService(Some<IRecorderService>(recorder)), browser, tracker);
                var screen = window.ActiveRecordingScreen;
                var elapsedNotices = 0;
                screen.PropertyChanged += (_, e) => elapsedNotices += e.PropertyName == nameof(screen.RecordingElapsed) ? 1 : 0;
                Assert.Same(screen, window.ActiveScreen);
                Assert.Equal("Start Recording", screen.ToggleRecordingLabel);

                screen.ToggelRecordingCommand.Execute(null);
                Assert.True(screen.IsRecording);
                Assert.Equal("Stop recording", screen.ToggleRecordingLabel);
                Assert.Same(screen, window.ActiveScreen);

                recorder.RecordingLength = Some(TimeSpan.FromSeconds(75));
                var noticesBefore = elapsedNotices;
                DispatcherThread.PumpUntil(() => elapsedNotices >= noticesBefore + 2);
                Assert.Equal("01:15", screen.RecordingElapsed);

                screen.ToggelRecordingCommand.Execute(null);
                Assert.False(screen.IsRecording);
                Assert.Equal("Start Recording", screen.ToggleRecordingLabel);
                recorder.RecordingLength = Some(new TimeSpan(1, 2, 5));
                Assert.Equal("01:02:05", screen.RecordingElapsed);
                var finished = Assert.IsType<RecordingFinishedScreenViewModel>(window.ActiveScreen);

                finished.OpenAiEditorCommand.Execute(null);
                Assert.Equal(new[] { "https://docs.example/newdoc?agentId=notetaker" }, browser.Urls);
                Assert.Equal(1, tracker.EditorClicks);
                window.Dispose();
            });
        }

        [Fact]
        public void Recorder_streams_the_microphone_to_transcription_and_levels_and_keeps_the_stopped_recording()
        {
            var speech = new TranscriptionService();
            var service = new RecorderService(speech);
            var changes = 0;
            service.IsRecordingChanged += (_, _) => changes++;

            service.StartRecording(RecordingSettingsPresets.DefaultInteractive());
            var recording = service.CurrentRecording.IfNone(() => throw new InvalidOperationException("no recording"));
            var lines = recording.Transcription.Map(t => t.TranscriptUpdates.Replay()).IfNone(() => throw new InvalidOperationException("no transcription"));
            var levels = recording.Visualization.Map(v => v.VisualizationFrames.Replay()).IfNone(() => throw new InvalidOperationException("no levels"));
            lines.Connect();
            levels.Connect();
            service.StartRecording(RecordingSettingsPresets.DefaultInteractive());
            Assert.Same(recording, service.CurrentRecording.IfNoneUnsafe((IRecorder)null));
            Assert.Equal(1, changes);

            // The stand-in microphone delivers 100 ms of silence at a time; the server's answers are
            // timed by the audio it received.
            SpinUntil(() => recording.RecordingLength.IfNone(TimeSpan.Zero) >= TimeSpan.FromSeconds(1.05));
            speech.Dictate("hello", true);
            service.StopRecording();
            speech.Dictate("after the end", false);
            var length = recording.RecordingLength.IfNone(TimeSpan.Zero);

            Assert.False(service.IsRecording);
            Assert.Equal(2, changes);
            Assert.Equal(length, service.CurrentRecording.Bind(r => r.RecordingLength).IfNone(TimeSpan.Zero));
            var line = Assert.Single(lines.ToList().Wait());
            Assert.Equal(("hello", true), (line.Text, line.IsFinal));
            // Timed by the audio received when it was dictated: at least the 1.05 s waited for.
            Assert.InRange(line.Timestamp, 1L, (long)length.TotalSeconds);
            var frames = levels.ToList().Wait();
            // One frame a buffer; buffers before the test subscribed are not replayed.
            Assert.InRange(frames.Count, 1, length.Ticks / TimeSpan.FromMilliseconds(100).Ticks);
            Assert.All(frames, f => Assert.Equal(0, f.Level));
        }

        private static void SpinUntil(Func<bool> condition) =>
            Assert.True(System.Threading.SpinWait.SpinUntil(condition, 5000));
    }
}
