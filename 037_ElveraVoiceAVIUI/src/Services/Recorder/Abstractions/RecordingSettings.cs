using System;

namespace Elvera.Voice.AVI.Services.Recorder.Abstractions
{
    /// <summary>
    /// The audio format of a recording and the consumers it feeds.
    /// </summary>
    public class RecordingSettings
    {
        public RecordingSettings(int sampleRate, int channels, TimeSpan bufferDuration, bool transcribe, bool visualize)
        {
            SampleRate = sampleRate;
            Channels = channels;
            BufferDuration = bufferDuration;
            Transcribe = transcribe;
            Visualize = visualize;
        }

        public int SampleRate { get; }

        public int Channels { get; }

        public TimeSpan BufferDuration { get; }

        public bool Transcribe { get; }

        public bool Visualize { get; }
    }
}
