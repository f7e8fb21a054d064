using System;

namespace Elvera.Voice.AVI.Services.Recorder.Abstractions
{
    /// <summary>
    /// Starts and stops recordings, one at a time.
    /// </summary>
    public interface IRecorderService
    {
        /// <summary>
        /// Raised after a recording started or stopped; CurrentRecording is set by then.
        /// </summary>
        event EventHandler IsRecordingChanged;

        bool IsRecording { get; }

        /// <summary>
        /// The running recording, or the last one after it stopped; None before the first.
        /// </summary>
        LanguageExt.Option<IRecorder> CurrentRecording { get; }

        void StartRecording(RecordingSettings settings);

        void StopRecording();
    }
}
