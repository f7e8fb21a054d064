using System;
using Elvera.Voice.AVI.Services.Recorder.Abstractions;

namespace Elvera.Voice.AVI.Services.Recorder.Recorder
{
    public static class RecordingSettingsPresets
    {
        /// <summary>
        /// Recording in the voice window: 16 kHz mono speech in 100 ms buffers, transcribed live and
        /// shown as levels.
        /// </summary>
        public static RecordingSettings DefaultInteractive() =>
            new RecordingSettings(16000, 1, TimeSpan.FromMilliseconds(100), transcribe: true, visualize: true);
    }
}
