// Stand-in for the screen recorder, a device this machine lacks: it captures no frames. Stopping
// writes the recording's file, empty, where Start was asked to put it, so the file that the rest
// of the flow packs exists.
using System.IO;

namespace ScreenCapture
{
    public sealed class ScreenRecorder
    {
        private string _outputFilePath;

        public bool IsRecording => _outputFilePath != null;

        /// <summary>
        /// Does nothing while a recording runs.
        /// </summary>
        public void Start(string outputFilePath)
        {
            if (_outputFilePath == null)
            {
                _outputFilePath = outputFilePath;
            }
        }

        /// <summary>
        /// Does nothing when no recording runs.
        /// </summary>
        public void Stop()
        {
            if (_outputFilePath == null)
            {
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(_outputFilePath));
            File.WriteAllBytes(_outputFilePath, new byte[0]);
            _outputFilePath = null;
        }
    }
}
