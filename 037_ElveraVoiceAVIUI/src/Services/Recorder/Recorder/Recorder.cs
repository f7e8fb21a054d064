using System;
using System.Threading;
using Elvera.Voice.AVI.Services.Recorder.Abstractions;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Transcription;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Visualization;
using LanguageExt;
using VoiceDevices;
using static LanguageExt.Prelude;

namespace Elvera.Voice.AVI.Services.Recorder.Recorder
{
    /// <summary>
    /// One recording: hands each buffer the microphone captures to its consumers and counts the
    /// audio it holds.
    /// </summary>
    public class Recorder : IRecorder
    {
        private readonly Microphone _microphone;
        private readonly int _samplesPerSecond;
        private readonly object _lock = new object();
        private long _samplesCaptured;
        private bool _stopped;

        public Recorder(RecordingSettings settings, Microphone microphone, Option<TranscriptionConsumer> transcription, Option<VisualizationConsumer> visualization)
        {
            _microphone = microphone;
            _samplesPerSecond = settings.SampleRate * settings.Channels;
            Transcription = transcription;
            Visualization = visualization;
        }

        public Option<TranscriptionConsumer> Transcription { get; }

        public Option<VisualizationConsumer> Visualization { get; }

        public Option<TimeSpan> RecordingLength =>
            Some(TimeSpan.FromTicks(Interlocked.Read(ref _samplesCaptured) * TimeSpan.TicksPerSecond / _samplesPerSecond));

        public void Start()
        {
            _microphone.BufferCaptured += OnBufferCaptured;
            _microphone.Start();
        }

        /// <summary>
        /// Stops capturing and ends the consumers' streams; a buffer the microphone delivers
        /// meanwhile is dropped.
        /// </summary>
        public void Stop()
        {
            _microphone.Stop();
            _microphone.BufferCaptured -= OnBufferCaptured;
            lock (_lock)
            {
                _stopped = true;
                Transcription.Iter(t => t.Complete());
                Visualization.Iter(v => v.Complete());
            }
        }

        private void OnBufferCaptured(object sender, float[] samples)
        {
            lock (_lock)
            {
                if (_stopped)
                {
                    return;
                }

                Interlocked.Add(ref _samplesCaptured, samples.Length);
                Transcription.Iter(t => t.Consume(samples));
                Visualization.Iter(v => v.Consume(samples));
            }
        }
    }
}
