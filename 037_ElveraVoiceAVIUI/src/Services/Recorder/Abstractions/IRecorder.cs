using System;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Transcription;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Visualization;
using LanguageExt;

namespace Elvera.Voice.AVI.Services.Recorder.Abstractions
{
    /// <summary>
    /// One recording and the consumers its settings asked for.
    /// </summary>
    public interface IRecorder
    {
        Option<TranscriptionConsumer> Transcription { get; }

        Option<VisualizationConsumer> Visualization { get; }

        /// <summary>
        /// The length of the audio captured so far.
        /// </summary>
        Option<TimeSpan> RecordingLength { get; }
    }
}
