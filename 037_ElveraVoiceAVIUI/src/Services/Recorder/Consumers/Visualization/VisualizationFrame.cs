namespace Elvera.Voice.AVI.Services.Recorder.Consumers.Visualization
{
    /// <summary>
    /// The loudness of one captured buffer: its root mean square, from 0 (silence) to 1.
    /// </summary>
    public class VisualizationFrame
    {
        public VisualizationFrame(double level)
        {
            Level = level;
        }

        public double Level { get; }
    }
}
