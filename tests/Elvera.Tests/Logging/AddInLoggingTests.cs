using System;
using System.IO;
using System.Linq;
using Elvera.Logging;
using Elvera.Logging.NLogImpl;
using Xunit;

namespace Elvera.Tests.Logging
{
    // NLog's configuration is global: tests that change it run one at a time.
    [Collection("NLog configuration")]
    public class AddInLoggingTests : IDisposable
    {
        // The extractor reads the add-in's log folder under the application data folder; the test
        // writes there as the add-in does and removes the folder with the extractor at the end.
        private readonly NLogExtractor extractor = new NLogExtractor();

        public void Dispose()
        {
            NLog.LogManager.Configuration = null;
            Elvera.Logging.Logging.Init(new DefaultLogManager(_ => new NullLogger()));
            extractor.RemoveLogs();
        }

        [Fact]
        public void NLogSetupWritesThroughILoggerExAndTheExtractorCollectsTheLogFiles()
        {
            extractor.RemoveLogs();
            var logsPath = extractor.GetLogsDirectoryPath();

            // As the add-in starts: NLog set-up, then the loggers handed out through Logging.
            NLogSetup.ConfigureLogging(LogLevel.Info, true, logsPath);
            Elvera.Logging.Logging.Init(new DefaultLogManager(name => new NLogLogger(NLog.LogManager.GetLogger(name))));
            var crashDump = (CrashDumpTarget)NLogSetup.CreateCrashDumpTarget();
            var log = Elvera.Logging.Logging.GetLogger<AddInLoggingTests>();
            log.Info("started {0}", 42);
            log.ErrorException("failed", new InvalidOperationException("boom"));
            log.Debug("below the level");
            Elvera.Logging.Logging.GetLogger("Other.Component").Error("not an Elvera logger");
            NLog.LogManager.Flush();

            var logFile = Directory.GetFiles(logsPath).Single();
            Assert.StartsWith("ElveraAddIn_", Path.GetFileName(logFile));
            var text = File.ReadAllText(logFile);
            Assert.Contains("/Elvera.Tests.Logging.AddInLoggingTests/", text);
            Assert.Contains(" INFO started 42", text);
            Assert.Contains("ERROR failed", text);
            Assert.Contains("System.InvalidOperationException boom", text);
            Assert.DoesNotContain("below the level", text);
            Assert.DoesNotContain("not an Elvera logger", text);
            // The crash dump keeps the recent events from debug up, exception details included.
            var dump = crashDump.AsJsonString();
            Assert.Contains("\"message\":\"below the level\"", dump);
            Assert.Contains("\"type\":\"System.InvalidOperationException\"", dump);

            // Only the add-in's log files are collected, as one encrypted blob (RSA key, AES IV, data).
            File.WriteAllText(Path.Combine(logsPath, "other.txt"), "not a log");
            var logs = extractor.GetCompressedLogs("header");
            Assert.Equal(1, logs.FilesCount);
            Assert.True(Convert.FromBase64String(logs.EncryptedCompressedLogs).Length > 128 + 16);
        }

        [Fact]
        public void WithoutALogFolderTheExtractorCollectsNoLogs()
        {
            extractor.RemoveLogs();

            Assert.Equal(0, extractor.GetCompressedLogs("header").FilesCount);
        }
    }
}
