// Stand-in for a session of the speech-to-text server (see TranscriptionService).
using System;
using System.Threading;

namespace VoiceDevices
{
    public sealed class TranscriptionSession : IDisposable
    {
        private readonly int _samplesPerSecond;
        private readonly Action<TranscriptionSession> _close;
        private long _samplesReceived;

        internal TranscriptionSession(int sampleRate, int channels, Action<TranscriptionSession> close)
        {
            _samplesPerSecond = sampleRate * channels;
            _close = close;
        }

        /// <summary>
        /// Raised with each recognised segment, on the thread that produced it.
        /// </summary>
        public event EventHandler<TranscriptSegment> SegmentReceived;

        public TimeSpan AudioReceived => TimeSpan.FromTicks(Interlocked.Read(ref _samplesReceived) * TimeSpan.TicksPerSecond / _samplesPerSecond);

        public void SendAudio(float[] samples) => Interlocked.Add(ref _samplesReceived, samples.Length);

        internal void Answer(string text, bool isFinal) =>
            SegmentReceived?.Invoke(this, new TranscriptSegment(AudioReceived, text, isFinal));

        public void Dispose() => _close(this);
    }
}
