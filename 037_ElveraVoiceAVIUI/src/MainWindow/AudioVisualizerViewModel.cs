using System.Collections.ObjectModel;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Visualization;

namespace Elvera.Voice.AVI.UI.MainWindow
{
    /// <summary>
    /// The levels of the latest captured buffers, oldest first, as the level view draws them.
    /// </summary>
    public class AudioVisualizerViewModel : ViewModelBase
    {
        private const int MaxLevels = 32;

        public ObservableCollection<double> Levels { get; } = new ObservableCollection<double>();

        public void UpdateFromFrame(VisualizationFrame frame)
        {
            Levels.Add(frame.Level);
            while (Levels.Count > MaxLevels)
            {
                Levels.RemoveAt(0);
            }
        }

        public void Reset() => Levels.Clear();
    }
}
