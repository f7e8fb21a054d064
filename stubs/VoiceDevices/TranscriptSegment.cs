// Stand-in for the speech-to-text server's answer (see TranscriptionService).
using System;

namespace VoiceDevices
{
    public sealed class TranscriptSegment
    {
        public TranscriptSegment(TimeSpan offset, string text, bool isFinal)
        {
            Offset = offset;
            Text = text;
            IsFinal = isFinal;
        }

        /// <summary>
        /// Where the segment starts in the session's audio.
        /// </summary>
        public TimeSpan Offset { get; }

        public string Text { get; }

        public bool IsFinal { get; }
    }
}
