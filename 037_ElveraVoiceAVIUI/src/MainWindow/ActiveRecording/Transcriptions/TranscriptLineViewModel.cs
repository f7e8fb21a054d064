/*
 * Wraps one transcript line record for display, passing through its timestamp, text and final flag
 * and formatting the timestamp as elapsed time.
 */
using System;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Voice.AVI.Services.Recorder.Consumers.Transcription;
using LanguageExt;

namespace Elvera.Voice.AVI.UI.MainWindow.ActiveRecording.Transcriptions
{
    public sealed class TranscriptLineViewModel : ViewModelBase
    {
        private TranscriptLineDto line;

        public TranscriptLineViewModel(TranscriptLineDto dto)
        {
            this.line = dto;
        }

        public long Timestamp => this.line.Timestamp;

        /// MM:SS until hour, then H:MM:SS.
        [ComputedProperty("Timestamp")]
        public string TimeDisplay
        {
            get
            {
                var dt = TimeSpan.FromSeconds(this.Timestamp);
                // The timestamp is read as seconds: 125 gives 02:05, while 3725 has one hour and
                // gives 1:02:05.
                return dt.Hours > 0 ? dt.ToString(@"h\:mm\:ss") : dt.ToString(@"mm\:ss");
            }
        }
        public string Text => this.line.Text;
        public bool IsFinal => this.line.IsFinal;

        /// <summary>
        /// Factory form of the constructor, usable as a method group when mapping records.
        /// </summary>
        public static TranscriptLineViewModel From(TranscriptLineDto msg) => new TranscriptLineViewModel(msg);
    }
}
