// Stand-in for the microphone, a device this machine lacks: while started it delivers buffers of
// silence at the pace a real input would, so the recorder and what consumes its audio run.
using System;
using System.Threading;

namespace VoiceDevices
{
    public sealed class Microphone : IDisposable
    {
        private readonly int _samplesPerBuffer;
        private readonly TimeSpan _bufferDuration;
        private Timer _timer;

        public Microphone(int sampleRate, int channels, TimeSpan bufferDuration)
        {
            _bufferDuration = bufferDuration;
            _samplesPerBuffer = (int)(sampleRate * channels * bufferDuration.Ticks / TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Raised on a worker thread with each captured buffer (interleaved samples, -1 to 1).
        /// </summary>
        public event EventHandler<float[]> BufferCaptured;

        public bool IsCapturing => _timer != null;

        public void Start()
        {
            if (_timer == null)
            {
                _timer = new Timer(_ => BufferCaptured?.Invoke(this, new float[_samplesPerBuffer]), null, _bufferDuration, _bufferDuration);
            }
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        public void Dispose() => Stop();
    }
}
