/*
 * Manages the user log files under the roaming AppData Logs folder: it collects them into one
 * encrypted payload, switches file logging on and off through NLogSetup, and deletes the folder.
 * GetCompressedLogs compresses the matched files with CompressionUtils and encrypts the result
 * with CrashDumpTarget.EncryptRSA, so the payload has the same hybrid layout as an encrypted crash
 * dump.
 */
using Elvera.AddIn.Utils;

namespace Elvera.Logging.NLogImpl
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class NLogExtractor : ILogExtractor
    {
        private readonly string logDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvera", "Logs");

        public LogsInfo GetCompressedLogs(string header = null)
        {
            var logFiles = new List<string>();
            if (Directory.Exists(logDirPath))
            {
                // Replacing the process-name placeholder with a wildcard gives ElveraAddIn_*.txt,
                // which matches every process's current file and also its numbered archives, such
                // as ElveraAddIn_name.01.txt.
                logFiles.AddRange(Directory.EnumerateFiles(logDirPath, NLogSetup.LogFileName.Replace("_${processname}", "_*")));
            }

            if (logFiles.Count == 0)
            {
                return LogsInfo.Empty;
            }

            var encryptedCompressedLog =
                CrashDumpTarget.EncryptRSA(CompressionUtils.CompressListOfFilesGZip(logFiles, header));
            return new LogsInfo(logFiles.Count, encryptedCompressedLog);
        }

        public string GetLogsDirectoryPath()
        {
            return logDirPath;
        }

        public void EnableUserLogs()
        {
            // Skipped when file rules are already in place, so repeated calls do not add a second
            // asyncFile target and rule.
            if (!NLogSetup.LoggingRulesAdded)
            {
                NLogSetup.ConfigureLogging(
                    enableLogs: true,
                    logLevel: LogLevel.Debug,
                    logsPath: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "Elvera", "Logs"));
            }
        }

        public void DisableUserLogs()
        {
            NLogSetup.DisableLogging();
        }

        public void RemoveLogs()
        {
            try
            {
                string roamingAppDataElveraLogsFolderPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvera", "Logs");

                if (Directory.Exists(roamingAppDataElveraLogsFolderPath))
                {
                    // Deletes the whole folder recursively; failures, such as a file the logger
                    // still holds open, are swallowed below.
                    Directory.Delete(roamingAppDataElveraLogsFolderPath, true);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
