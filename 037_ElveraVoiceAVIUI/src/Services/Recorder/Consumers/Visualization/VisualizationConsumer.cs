using System;
using System.Reactive.Subjects;

namespace Elvera.Voice.AVI.Services.Recorder.Consumers.Visualization
{
    /// <summary>
    /// Turns each captured buffer into the frame the level view draws.
    /// </summary>
    public class VisualizationConsumer
    {
        private readonly Subject<VisualizationFrame> _frames = new Subject<VisualizationFrame>();

        /// <summary>
        /// One frame per buffer; completes when the recording stops.
        /// </summary>
        public IObservable<VisualizationFrame> VisualizationFrames => _frames;

        public void Consume(float[] samples)
        {
            double sumOfSquares = 0;
            foreach (var sample in samples)
            {
                sumOfSquares += sample * sample;
            }

            var level = samples.Length == 0 ? 0 : Math.Min(1, Math.Sqrt(sumOfSquares / samples.Length));
            _frames.OnNext(new VisualizationFrame(level));
        }

        public void Complete() => _frames.OnCompleted();
    }
}
