namespace Elvera.Voice.AVI.Services.Recorder.Consumers.Transcription
{
    /// <summary>
    /// One transcript line: open until an update marks it final. A value type, so a list that
    /// holds a line keeps it as it was when added.
    /// </summary>
    public struct TranscriptLineDto
    {
        /// <summary>
        /// Seconds into the recording where the line starts.
        /// </summary>
        public long Timestamp { get; set; }

        public string Text { get; set; }

        public bool IsFinal { get; set; }
    }
}
