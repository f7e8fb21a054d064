using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using LanguageExt;

namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// Packs the app's log files and the screen recording, when there is one, into one zip archive
    /// named after the report.
    /// </summary>
    public class LogsCollector : ILogsCollector
    {
        private readonly string _logsDirectory;
        private readonly string _outputDirectory;

        public LogsCollector(string logsDirectory, string outputDirectory)
        {
            _logsDirectory = logsDirectory;
            _outputDirectory = outputDirectory;
        }

        /// <summary>
        /// Log files go under "logs/" with their paths below the logs folder; a recording file that
        /// does not exist is left out.
        /// </summary>
        public Task<string> CollectAsync(string reportId, Option<string> recordingFilePath) =>
            Task.Run(() =>
            {
                Directory.CreateDirectory(_outputDirectory);
                var archivePath = Path.Combine(_outputDirectory, $"logs_{reportId}.zip");
                using (var stream = File.Create(archivePath))
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    if (Directory.Exists(_logsDirectory))
                    {
                        foreach (var file in Directory.EnumerateFiles(_logsDirectory, "*.log*", SearchOption.AllDirectories))
                        {
                            var relativePath = file.Substring(_logsDirectory.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                            AddFile(archive, file, "logs/" + relativePath.Replace(Path.DirectorySeparatorChar, '/'));
                        }
                    }

                    recordingFilePath.Filter(File.Exists).Iter(recording => AddFile(archive, recording, Path.GetFileName(recording)));
                }

                return archivePath;
            });

        /// <summary>
        /// The app may still be writing its current log, so files are read shared.
        /// </summary>
        private static void AddFile(ZipArchive archive, string path, string entryName)
        {
            using (var source = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var target = archive.CreateEntry(entryName).Open())
            {
                source.CopyTo(target);
            }
        }
    }
}
