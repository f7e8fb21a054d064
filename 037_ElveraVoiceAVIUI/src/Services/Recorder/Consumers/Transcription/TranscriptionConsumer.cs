using System;
using System.Reactive.Subjects;
using VoiceDevices;

namespace Elvera.Voice.AVI.Services.Recorder.Consumers.Transcription
{
    /// <summary>
    /// Streams a recording's audio to a speech-to-text session and publishes what it recognises.
    /// </summary>
    public class TranscriptionConsumer
    {
        private readonly TranscriptionSession _session;
        private readonly Subject<TranscriptLineDto> _updates = new Subject<TranscriptLineDto>();

        public TranscriptionConsumer(TranscriptionSession session)
        {
            _session = session;
            _session.SegmentReceived += OnSegmentReceived;
        }

        /// <summary>
        /// Each recognised segment as it arrives; completes when the recording stops.
        /// </summary>
        public IObservable<TranscriptLineDto> TranscriptUpdates => _updates;

        public void Consume(float[] samples) => _session.SendAudio(samples);

        public void Complete()
        {
            _session.SegmentReceived -= OnSegmentReceived;
            _session.Dispose();
            _updates.OnCompleted();
        }

        private void OnSegmentReceived(object sender, TranscriptSegment segment) =>
            _updates.OnNext(new TranscriptLineDto
            {
                Timestamp = (long)segment.Offset.TotalSeconds,
                Text = segment.Text,
                IsFinal = segment.IsFinal,
            });
    }
}
