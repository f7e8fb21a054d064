using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AddInApiServer;
using Elvera.Common.Security;
using Elvera.Desktop.Services.AppUpdater;
using Elvera.Tracking.Metrics;
using Elvera.Utils;
using Xunit;

namespace Elvera.Tests.DesktopServices
{
    /// <summary>
    /// The slim updater against the update feed stand-in (stubs/AddInApiServer's desktop route):
    /// it polls the feed, downloads the installer, verifies it and would run it, with the process
    /// start and the exit recorded instead of done.
    /// </summary>
    public class AppUpdaterTests : IDisposable
    {
        private readonly ApiHttpServer server = new ApiHttpServer(ApiHttpServer.FreePort());
        private readonly byte[] installer = Encoding.UTF8.GetBytes("MZ installer of 9.1.0.0");

        public AppUpdaterTests()
        {
            server.Start();
            server.Feed.AddDesktop(new UpdateFeed.Release { Version = new Version(9, 1, 0, 0), InstallerName = "ElveraSetup-9.1.exe", Installer = installer });
        }

        public void Dispose() => server.Dispose();

        private sealed class Settings : IUpdaterSettingsProvider
        {
            public bool CheckForUpdates { get; set; } = true;
            public Uri LatestVersionFeedUrl { get; set; }
            public string InstallerDownloadPath => Path.Combine(Path.GetTempPath(), "ElveraInstaller.exe");
        }

        /// <summary>Writes files as the app does; records the installer's start and the exit.</summary>
        private sealed class RecordedInputOutput : IInputOutput
        {
            private readonly IInputOutput files = new InputOutput();

            public TaskCompletionSource<int> Exited { get; } = new TaskCompletionSource<int>();
            public string Started { get; private set; }

            /// <summary>The download reaches the disk with a byte too many.</summary>
            public bool Damaged { get; set; }

            public bool FileExists(string fileName) => files.FileExists(fileName);
            public void CreateDownloadDirectory(string installerDownloadPath) => files.CreateDownloadDirectory(installerDownloadPath);

            public Stream CreateFileStream(string filePath)
            {
                var stream = files.CreateFileStream(filePath);
                if (Damaged)
                {
                    stream.WriteByte(0);
                }

                return stream;
            }

            public bool StartProcess(string filename, string arguments)
            {
                Started = filename + " " + arguments;
                return true;
            }

            public void Exit(int code) => Exited.TrySetResult(code);
        }

        private sealed class Metrics : IMetricLogger<UpdaterServiceSlimMetrics>
        {
            public ConcurrentQueue<UpdaterServiceSlimMetrics> Counted { get; } = new ConcurrentQueue<UpdaterServiceSlimMetrics>();
            public void Increment(UpdaterServiceSlimMetrics metric) => Counted.Enqueue(metric);
        }

        private UpdaterServiceSlim Updater(Settings settings, IInputOutput io, Metrics metrics, bool isActive) =>
            new UpdaterServiceSlim(new HttpClient(), metrics, new FileVerification(new ReleaseChannelConfiguration(null)),
                settings, io, new ListenerCollection<IAppUpdaterListener>(), isActive);

        [Fact]
        public async Task Polls_the_feed_downloads_and_verifies_the_installer_and_starts_it_silently()
        {
            var io = new RecordedInputOutput();
            var metrics = new Metrics();
            using (var updater = Updater(new Settings { LatestVersionFeedUrl = server.Feed.DesktopFeedUrl }, io, metrics, isActive: true))
            {
                Assert.Same(io.Exited.Task, await Task.WhenAny(io.Exited.Task, Task.Delay(TimeSpan.FromSeconds(20))));
                Assert.Equal(0, await io.Exited.Task);
            }

            var downloaded = Path.Combine(Path.GetTempPath(), "Elvera.Desktop", "ElveraInstallerFailover.exe");
            Assert.Equal(downloaded + " /S /update /updater-slim", io.Started);
            Assert.Equal(installer, File.ReadAllBytes(downloaded));
            // Stopping the updater ends its polling after that.
            Assert.Equal(new[] { UpdaterServiceSlimMetrics.Polling, UpdaterServiceSlimMetrics.VersionFound, UpdaterServiceSlimMetrics.UpdateStarted }, metrics.Counted.Take(3).ToArray());
        }

        [Fact]
        public async Task A_download_that_does_not_match_the_feeds_hash_is_not_run()
        {
            var io = new RecordedInputOutput { Damaged = true };
            var metrics = new Metrics();
            using (var updater = Updater(new Settings { LatestVersionFeedUrl = server.Feed.DesktopFeedUrl }, io, metrics, isActive: false))
            {
                await updater.Run(CancellationToken.None);
            }

            Assert.Null(io.Started);
            Assert.False(io.Exited.Task.IsCompleted);
            Assert.Equal(new[] { UpdaterServiceSlimMetrics.VersionFound, UpdaterServiceSlimMetrics.InstallerVerificationFailed }, metrics.Counted.ToArray());
        }
    }
}
