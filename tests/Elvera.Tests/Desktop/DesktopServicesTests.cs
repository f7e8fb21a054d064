using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Services.ApplicationUpdateFileManagement;
using Elvera.Desktop.Services.ApplicationUpdateFileManagement.Exceptions;
using Elvera.Desktop.Services.Logging;
using Elvera.Desktop.Services.Settings;
using Elvera.Env.Storage.Settings;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.Felog.Femetrics;
using Elvera.Services.Felog.Metrics;
using Elvera.Utils;
using LanguageExt;
using Xunit;

namespace Elvera.Tests.Desktop
{
    public class DesktopServicesTests
    {
        private sealed class ProcessInfo : ICurrentProcessInfo
        {
            public string Path;
            public string GetExeFullPath() => Path;
        }

        [Fact]
        public void OldVersionFoldersAreDeletedButTheNewestOlderOne()
        {
            var root = Path.Combine(Path.GetTempPath(), "elvera-versions-" + Guid.NewGuid().ToString("N"));
            foreach (var version in new[] { "1.0.0", "1.1.0", "1.2.0", "1.3.0", "2.0.0" })
            {
                Directory.CreateDirectory(Path.Combine(root, version));
                File.WriteAllText(Path.Combine(root, version, "Elvera.Desktop.exe"), "");
            }

            Directory.CreateDirectory(Path.Combine(root, "0.9.0"));
            Directory.CreateDirectory(Path.Combine(root, "notes"));
            try
            {
                var helper = new ApplicationUpdateVersionFileHelper(new FileSystem(),
                    new ProcessInfo { Path = Path.Combine(root, "1.3.0", "Elvera.Desktop.exe") });
                var (error, deleted) = helper.CleanupOldAppVersions(new Version(1, 3, 0));

                Assert.Null(error);
                Assert.Equal(new[] { "1.1.0", "1.0.0" }, deleted);
                Assert.Equal(new[] { "0.9.0", "1.2.0", "1.3.0", "2.0.0", "notes" },
                    Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            }
            finally
            {
                Directory.Delete(root, true);
            }

            var (noDirectory, none) = new ApplicationUpdateVersionFileHelper(new FileSystem(), new ProcessInfo { Path = "Elvera.Desktop.exe" })
                .CleanupOldAppVersions(new Version(1, 0));
            Assert.IsType<ProcessDirectoryIsNullOrEmptyException>(noDirectory);
            Assert.Empty(none);
        }

        /// <summary>
        /// The app's business metric tracker, whose session counters the test reads; it sends no events here.
        /// </summary>
        private sealed class Tracker : BusinessMetricTracker
        {
            public Tracker() : base(null) { }
        }

        private sealed class Collector : IMetricCollector
        {
            public readonly List<MetricValue> Values = new();
            public void Report(MetricValue metricValue) => Values.Add(metricValue);
        }

        [Fact]
        public void TextReplacementsAreCountedBySourceAndSentWithTheSession()
        {
            var tracker = new Tracker();
            var replacements = new TextReplacementTracker(tracker);
            void Replace(TextReplacementStatus status, TextReplacementSource source, Option<TextReplacementOperation> operation) =>
                replacements.OnTextReplaced(new TextReplacedEventArgs(new TextReplacementResult(status), source, operation, "UIA"));

            Replace(TextReplacementStatus.Success, TextReplacementSource.Alert, TextReplacementOperation.Insert);
            Replace(TextReplacementStatus.Corrupted, TextReplacementSource.Alert, TextReplacementOperation.Delete);
            Replace(TextReplacementStatus.Corrupted, TextReplacementSource.Alert, Option<TextReplacementOperation>.None);
            Replace(TextReplacementStatus.Corrupted, TextReplacementSource.Snippet, TextReplacementOperation.Insert);
            Replace(TextReplacementStatus.Fail, TextReplacementSource.Snippet, TextReplacementOperation.Insert);

            var metrics = tracker.SessionMetrics;
            Assert.Equal(1, metrics.ApplyStatusSuccessCount.Value);
            Assert.Equal(4, metrics.ApplyStatusNotSuccessCount.Value);
            Assert.Equal(3, metrics.ApplyStatusCorruptedCount.Value);
            Assert.Equal(1, metrics.ApplyStatusFailCount.Value);
            Assert.Equal(2, metrics.AlertTextCorruptionCount.Value);
            Assert.Equal(1, metrics.AlertDeleteTextCorruptionCount.Value);
            Assert.Equal(0, metrics.AlertInsertTextCorruptionCount.Value);
            Assert.Equal(1, metrics.SnippetTextCorruptionCount.Value);

            var collector = new Collector();
            metrics.InitializeMetricCollector(collector);
            metrics.SetAppSessionInfo(new AppSessionInfo("chrome.exe", "docs.example", "Chrome", true));
            metrics.ReportAllAndReset();

            var corrupted = collector.Values.Find(v => v.Metric.Name == "WindowsExtension_Session_ApplyStatusCorruptedCount");
            Assert.Equal(3, corrupted.Value);
            Assert.Equal(MetricType.EventCount, corrupted.Metric.Type);
            Assert.Equal("chrome.exe", corrupted.Labels[CoreMetricLabels.Executable]);
            Assert.Equal("None", corrupted.Labels[CoreMetricLabels.AssistantUIType]);
            Assert.Equal(AppPlatformType.Chrome, metrics.AppPlatformType);
            Assert.Equal(LocationType.Webapp, metrics.LocationType);
            Assert.Equal(0, metrics.ApplyStatusCorruptedCount.Value);
        }
        private sealed class GlobalSettings : IGlobalSettings, IBackendEnvironmentService
        {
            public bool AutocorrectEnabled { get; set; }
            public double AutocorrectThresholdValue { get; set; }
            public string ConfigFilesDirectory => "/config";
            public string AutocorrectModelsBaseUrl => "http://127.0.0.1/models";
            public string BugReportingProxyServiceUrl => null;
        }

        [Fact]
        public void AutocorrectIsOnOnlyWhileTheFeatureIsAvailable()
        {
            var features = new FeatureSwitches();
            var stored = new GlobalSettings();
            var settings = new AutocorrectSettingsProvider(stored, features, stored);

            settings.AutocorrectEnabled = true;
            Assert.True(stored.AutocorrectEnabled);
            Assert.False(settings.AutocorrectEnabled);

            features.IsAutocorrectEnabled = true;
            Assert.True(settings.AutocorrectEnabled);
            Assert.Equal("/config", settings.AutocorrectModelsLocalDir);
        }
    }
}
