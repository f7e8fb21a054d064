using System;
using Elvera.Voice.AVI.Services.Recorder.Abstractions;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Transcription;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Visualization;
using LanguageExt;
using VoiceDevices;
using static LanguageExt.Prelude;

namespace Elvera.Voice.AVI.Services.Recorder.Recorder
{
    /// <summary>
    /// Records from the microphone, one recording at a time, transcribed by the speech-to-text
    /// service where the settings ask for it.
    /// </summary>
    public class RecorderService : IRecorderService
    {
        private readonly TranscriptionService _transcriptionService;
        private Option<Recorder> _recorder = None;

        public RecorderService(TranscriptionService transcriptionService)
        {
            _transcriptionService = transcriptionService;
        }

        public event EventHandler IsRecordingChanged;

        public bool IsRecording { get; private set; }

        public Option<IRecorder> CurrentRecording => _recorder.Map(r => (IRecorder)r);

        /// <summary>
        /// Does nothing while a recording runs.
        /// </summary>
        public void StartRecording(RecordingSettings settings)
        {
            if (IsRecording)
            {
                return;
            }

            var recorder = new Recorder(
                settings,
                new Microphone(settings.SampleRate, settings.Channels, settings.BufferDuration),
                settings.Transcribe
                    ? Some(new TranscriptionConsumer(_transcriptionService.OpenSession(settings.SampleRate, settings.Channels)))
                    : None,
                settings.Visualize ? Some(new VisualizationConsumer()) : None);
            _recorder = Some(recorder);
            recorder.Start();

            IsRecording = true;
            IsRecordingChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The stopped recording stays CurrentRecording, so its length can still be read.
        /// </summary>
        public void StopRecording()
        {
            if (!IsRecording)
            {
                return;
            }

            _recorder.Iter(r => r.Stop());

            IsRecording = false;
            IsRecordingChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
