using System;
using System.IO;
using System.Threading.Tasks;
using Elvera.Desktop.LogsCollection.Services;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.LogsCollection.UI.Services
{
    /// <summary>
    /// What one run of the issue reporter gathers: whether the user records the screen, the
    /// recording's file and the collected logs' archive, all named after the report.
    /// </summary>
    public class IssueReportSession
    {
        private readonly string _workDirectory;
        private readonly ILogsCollector _logsCollector;

        public IssueReportSession(string workDirectory, ILogsCollector logsCollector)
        {
            _workDirectory = workDirectory;
            _logsCollector = logsCollector;
        }

        public string ReportId { get; } = Guid.NewGuid().ToString("N");

        public bool WithRecording { get; set; }

        public string RecordingFilePath => Path.Combine(_workDirectory, $"recording_{ReportId}.mp4");

        /// <summary>
        /// Null until the logs are collected.
        /// </summary>
        public string LogsArchivePath { get; private set; }

        public async Task CollectLogsAsync()
        {
            LogsArchivePath = await _logsCollector.CollectAsync(ReportId, WithRecording ? Some(RecordingFilePath) : None);
        }

        /// <summary>
        /// Deletes the recording and the archive, to start over.
        /// </summary>
        public void Discard()
        {
            if (File.Exists(RecordingFilePath))
            {
                File.Delete(RecordingFilePath);
            }

            if (LogsArchivePath != null)
            {
                File.Delete(LogsArchivePath);
                LogsArchivePath = null;
            }
        }
    }
}
