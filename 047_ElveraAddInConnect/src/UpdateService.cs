/*
 * Asks a server for updates, downloads the installer into the configured updates folder, and runs
 * it only after checking it. CheckForUpdates returns the offered item or null. DownloadUpdate
 * returns the running download task together with a throttled progress stream.
 * DetectSilentUpdatePossible and RunUpdate both go through WithVerifiedIntegrity, which needs a
 * matching SHA-1 hash and a signing chain containing a fixed thumbprint before it starts the
 * installer. Installer runs happen on tasks that block until the process exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Elvera.AddIn.Connect.Configuration;
using Elvera.AddIn.Interfaces;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;

namespace Elvera.AddIn.Connect
{
    public class UpdateService : IUpdateService
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<UpdateService>();
        private readonly IUpdateApiClient updateApiClient;
        private readonly AppSettings appSettings;

        public UpdateService(IUpdateApiClient updateApiClient, AppSettings appSettings)
        {
            this.updateApiClient = updateApiClient;
            this.appSettings = appSettings;
        }

        /// <summary>
        /// IsAuthentic only succeeds when this thumbprint appears in the installer's signature
        /// chain.
        /// </summary>
        private const string ElveraCaCertThumbprint = "9754d90226c953ded4d39e81b7faf9a0e5b7a305";

        public async Task<Api.Interfaces.UpdateApiItem> CheckForUpdates(DateTime? lastInstallationFailed,
            DateTime? lastLoadingFailed, Api.Interfaces.UserInfo userInfo, Api.Interfaces.EnvironmentInfo envInfo)
        {
            log.Info("Querying server for updates...");
            // The nullable failure dates are wrapped as Option values for the API client, and its
            // result is awaited as a Task. A null result means no update is offered.
            var result = await updateApiClient.CheckForUpdates(Option.ofNullable(lastInstallationFailed),
                Option.ofNullable(lastLoadingFailed), userInfo, envInfo).StartAsTask();
            if (result != null)
            {
                var update = result.Value;
                log.Info("An update is available at " + update);
                return update;
            }

            log.Info("No updates are available.");
            return null;
        }

        private string GetSetupFileNameForUrl(string updateUrl, bool returnNull = false)
        {
            try
            {
                var uri = new Uri(updateUrl);
                return Path.GetFileName(uri.LocalPath);
            }
            catch
            {
                return returnNull? null : "ElveraSetup.exe";
            }
        }

        private string GetUpdateDirectory()
        {
            return appSettings.UpdatesPath;
        }

        private void DeleteFile(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                var fileToDelete = new FileInfo(filePath);
                if (fileToDelete.Exists)
                {
                    log.Warn($"File with name {fileToDelete.FullName} already exists, deleting.");
                    fileToDelete.Delete();
                }
            }
        }

        public DownloadUpdateInfo DownloadUpdate(string updateUrl, string prevUpdatePath)
        {
            log.Info($"Downloading update from {updateUrl}");
            var updatePath = GetUpdateDirectory();
            Directory.CreateDirectory(updatePath);
            var setupFilePath = Path.Combine(updatePath, GetSetupFileNameForUrl(updateUrl));
            // Removes any earlier file at the target path before downloading to it.
            DeleteFile(setupFilePath);

            //Deleting old logs
            var prevUpdateFileName = GetSetupFileNameForUrl(prevUpdatePath, returnNull: true);
            // With returnNull set, an unparsable previous path skips this step instead of pointing
            // at the default name. A failed delete is only traced, so it never stops the download.
            if (!string.IsNullOrEmpty(prevUpdateFileName))
            {
                try
                {
                    var prevUpdateLogName = Path.Combine(updatePath, prevUpdateFileName);
                    DeleteFile(prevUpdateLogName);
                }
                catch (Exception e)
                {
                    log.TraceException("Couldn't delete previous installation log", e);
                }
            }

            var wc = new WebClient();
            var directoryUri = new Uri(updateUrl);
            var localFile = new FileInfo(setupFilePath);
            // The continuation rethrows the AggregateException of a failed download so that the
            // returned task faults. Otherwise it yields the full local path.
            var downloadTask = wc.DownloadFileTaskAsync(directoryUri, localFile.FullName)
                .ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                        throw t.Exception;
                    return localFile.FullName;
                });

            // The download is already running and the handler is attached only on subscription, so
            // progress events raised before a caller subscribes are missed. Sample emits at most
            // the latest value per second. TakeUntil ends the stream when the download task yields
            // its path.
            var progressReceiver = Observable.FromEventPattern<DownloadProgressChangedEventHandler, DownloadProgressChangedEventArgs>(
                    x => wc.DownloadProgressChanged += x,
                    x => wc.DownloadProgressChanged -= x)
                .Select(e =>
                {
                    log.Debug("Downloaded {0} of {1} bytes",
                        e.EventArgs.BytesReceived,
                        e.EventArgs.TotalBytesToReceive);
                    // Percentage of the total: 2,500,000 of 10,000,000 bytes gives 25.0.
                    return 100.0 * e.EventArgs.BytesReceived / e.EventArgs.TotalBytesToReceive;
                })
                .Sample(TimeSpan.FromSeconds(1))
                .TakeUntil(downloadTask.ToObservable());

            return new DownloadUpdateInfo(downloadTask, progressReceiver);
        }

        private Task<int> RunUpdateProcess(string localPath)
        {
            return Task.Factory.StartNew(() =>
            {
                // The runas verb with UseShellExecute asks Windows for elevation. The task blocks
                // a pool thread until the installer exits, then returns its exit code.
                var p = Process.Start(new ProcessStartInfo
                {
                    FileName = localPath,
                    Verb = "runas",
                    Arguments = "/updatemode",
                    WindowStyle = ProcessWindowStyle.Normal,
                    UseShellExecute = true
                });
                p.WaitForExit();
                return p.ExitCode;
            });
        }

        private Task<int> RunUpdateProcessInBackground(string localPath)
        {
            return Task.Factory.StartNew(() =>
            {
                // Runs with a hidden window and the silent switch, using the same
                // wait-then-return-exit-code pattern as RunUpdateProcess.
                var p = Process.Start(new ProcessStartInfo
                {
                    FileName = localPath,
                    Arguments = "/silentupdatemode",
                    WindowStyle = ProcessWindowStyle.Hidden
                });
                p.WaitForExit();
                return p.ExitCode;
            });
        }

        private Task<bool> DetectSilentUpdateProcess(string localPath)
        {
            return Task.Factory.StartNew(() =>
            {
                var p = Process.Start(new ProcessStartInfo
                {
                    FileName = localPath,
                    Arguments = "/detectmode",
                    WindowStyle = ProcessWindowStyle.Hidden
                });
                p.WaitForExit();
                // An exit code of 0 from detect mode means a silent update is possible.
                return p.ExitCode == 0;
            });
        }

        public Task<bool> DetectSilentUpdatePossible(string localPath, string sha1)
        {
            return WithVerifiedIntegrity(localPath, sha1, ElveraCaCertThumbprint, () => DetectSilentUpdateProcess(localPath));
        }

        /// <summary>
        /// Reads the file with a 1 MB buffer and returns the hash as uppercase hex with no
        /// separators, so bytes 0A FF give "0AFF".
        /// </summary>
        private static Task<string> ComputeFileSHA1(string path)
        {
            return Task.Factory.StartNew(() =>
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024, useAsync: true))
                using (var sha1 = new SHA1CryptoServiceProvider())
                {
                    var hashValue = sha1.ComputeHash(fs);
                    return BitConverter.ToString(hashValue).Replace("-", String.Empty);
                }
            });
        }

        private static async Task<bool> IsIntact(string localPath, string sha1string)
        {
            var computedHash = await ComputeFileSHA1(localPath);
            // The comparison ignores case, so an expected hash in lowercase hex still matches.
            return string.Equals(computedHash, sha1string, StringComparison.InvariantCultureIgnoreCase);
        }

        private static Task<bool> IsAuthentic(string localPath, string expectedThumbprint)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // Takes the signer certificate from the file's Authenticode signature. An
                    // unsigned file throws here, and the catch below turns that into false.
                    var cert = new X509Certificate2(X509Certificate.CreateFromSignedFile(localPath));
                    // Revocation is checked online for every certificate except the root, with a
                    // 3-second limit on fetching revocation data.
                    var chain = new X509Chain
                    {
                        ChainPolicy =
                        {
                            RevocationFlag = X509RevocationFlag.ExcludeRoot,
                            RevocationMode = X509RevocationMode.Online,
                            UrlRetrievalTimeout = TimeSpan.FromSeconds(3),
                            VerificationFlags = X509VerificationFlags.NoFlag
                        }
                    };
                    if (!chain.Build(cert))
                        return false;
                    // Succeeds only if some certificate in the built chain, from leaf to root, has
                    // the expected thumbprint. A valid chain without it still fails.
                    foreach (var element in chain.ChainElements)
                    {
                        if (string.Equals(element.Certificate.Thumbprint, expectedThumbprint, StringComparison.InvariantCultureIgnoreCase))
                            return true;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        private static async Task<T> WithVerifiedIntegrity<T>(string localPath, string sha1string, string certThumbprint, Func<Task<T>> action)
        {
            const FileAccess fileAccess = FileAccess.Read;
            const FileShare fileShare = FileShare.Read;
            const FileMode fileMode = FileMode.Open;
            // The stream stays open with FileShare.Read through both checks and the awaited
            // action, so no other process can open the file for writing until the installer exits.
            // The hash is checked first, and authenticity only once the hash matches. Either
            // failure throws instead of running the action.
            using (new FileStream(localPath, fileMode, fileAccess, fileShare))
                if (await IsIntact(localPath, sha1string) && await IsAuthentic(localPath, certThumbprint))
                    return await action();
                else
                    throw new Exception("Integrity not confirmed");
        }

        public Task<int> RunUpdate(string localInstallerPath, string sha1, bool silent)
        {
            // silent picks the hidden /silentupdatemode run over the elevated interactive one. The
            // task's result is the installer's exit code.
            return WithVerifiedIntegrity(localInstallerPath, sha1, ElveraCaCertThumbprint,
                () => silent ? RunUpdateProcessInBackground(localInstallerPath) : RunUpdateProcess(localInstallerPath));
        }
    }
}
