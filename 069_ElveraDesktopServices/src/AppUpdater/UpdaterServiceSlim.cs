/*
 * Runs a self-contained updater that, when update checks are enabled, polls a release feed every
 * five minutes on a background task. Each cycle posts the running file version to the feed,
 * downloads any differing version to a fixed temp path, checks it against the feed's hash, then
 * launches the installer silently and exits the process. Every step returns an EitherAsync whose
 * Left carries an Error coded with an UpdaterServiceSlimMetrics value, so Run logs and counts
 * failures in one place. The IUpdaterService update methods do nothing here; only the internal
 * loop drives updates.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Security;
using Elvera.Tracking;
using Elvera.Tracking.Metrics;
using Elvera.Utils;
using LanguageExt;
using LanguageExt.Common;
using Newtonsoft.Json;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Services.AppUpdater;

internal class InputOutput : IInputOutput
{
    public bool FileExists(string fileName)
    {
        return File.Exists(fileName);
    }

    public void CreateDownloadDirectory(string installerDownloadPath)
    {
        var folder = Path.GetDirectoryName(installerDownloadPath) ?? string.Empty;
        Directory.CreateDirectory(folder);
    }

    public void Exit(int code)
    {
        Environment.Exit(code);
    }

    /// <summary>
    /// Reports whether Process.Start returned a process. The using block only releases the handle
    /// and does not stop the started installer; any exception yields false.
    /// </summary>
    public bool StartProcess(string filename, string arguments)
    {
        return Try(
            () =>
            {
                using (var process = System.Diagnostics.Process.Start(filename, arguments))
                {
                    return process != null;
                }
            }
        ).IfFail(_ => false);

    }

    public Stream CreateFileStream(string filePath)
    {
        return new FileStream(filePath, FileMode.Create);
    }
}

public class UpdaterServiceSlim : IUpdaterService, IDisposable
{
    const string _silentUpdateSwitch = "/S /update /updater-slim";

    private readonly HttpClient _httpClient;
    private readonly ILogger _logger;
    private readonly IMetricLogger<UpdaterServiceSlimMetrics> _metricLogger;
    private readonly IFileVerification _fileVerification;

    private readonly IInputOutput _inputOutput;

    private readonly string _installerDownloadPath;

    private readonly object _lock = new();

    /// <summary>
    /// Set only by CheckForUpdates; it stays None when update checks are disabled in settings and
    /// is cleared by Dispose.
    /// </summary>
    private Option<CancellationTokenSource> _maybePollingCancellationTokenSource = None;
    private Option<Task> _maybePollingTask = None;
    /// <summary>
    /// Volatile so the aggregator's busy-wait loop sees the value written by the polling task.
    /// </summary>
    private volatile bool _isBusy;

    /// <summary>
    /// Creates its own HttpClient, metric logger, file verification and InputOutput, and passes
    /// isActive as true so polling starts at once.
    /// </summary>
    public UpdaterServiceSlim
    (
        IUpdaterSettingsProvider settingsProvider,
        ListenerCollection<IAppUpdaterListener> listeners,
        ReleaseChannelConfiguration releaseChannelConfiguration
    ) : this
    (
        new HttpClient(),
        MetricLoggerManager.GetMetricLogger<UpdaterServiceSlimMetrics>(),
        new FileVerification(releaseChannelConfiguration),
        settingsProvider,
        new InputOutput(),
        listeners,
        true
    ) { }

    internal UpdaterServiceSlim(
        HttpClient httpClient,
        IMetricLogger<UpdaterServiceSlimMetrics> metricLogger,
        IFileVerification fileVerification,
        IUpdaterSettingsProvider settingsProvider,
        IInputOutput inputOutput,
        ListenerCollection<IAppUpdaterListener> listeners,
        bool isActive
        )
    {
        _httpClient = httpClient;
        _logger = LoggingManager.GetLogger<UpdaterServiceSlim>();
        _metricLogger = metricLogger;
        _fileVerification = fileVerification;
        Settings = settingsProvider;
        _inputOutput = inputOutput;
        Listeners = listeners;
        IsActive = isActive;
        // The path from settings is only a fallback; GetFailoverInstallerDownloadPath normally
        // replaces it with a fixed temp file.
        _installerDownloadPath = GetFailoverInstallerDownloadPath(Settings.InstallerDownloadPath);

        // Polling begins here rather than in StartPolling, which is a no-op in this class.
        if (IsActive) CheckForUpdates().DontAwait("background task");
    }

    public IUpdaterSettingsProvider Settings { get; }

    public ListenerCollection<IAppUpdaterListener> Listeners { get; }

    public bool IsBusy => _isBusy;

    public bool IsActive { get; }

    /// <summary>
    /// Cancelling the token ends the loop at its next check; the same token is also passed to Run
    /// and to the delay. Clearing the Options makes a second Dispose do nothing.
    /// </summary>
    public void Dispose()
    {
        _maybePollingCancellationTokenSource.IfSome(pollingCancellationTokenSource =>
        {
            pollingCancellationTokenSource.Cancel();
            pollingCancellationTokenSource.Dispose();
        });
        _maybePollingCancellationTokenSource = None;
        _maybePollingTask = None;
    }

    public Task StartPolling()
    {
        return Task.CompletedTask;
    }

    public void CancelUpdate()
    {
    }

    public Task TryUpdateThreadSafe(bool delayUpdate = true)
    {
        return Task.CompletedTask;
    }

    public Task<bool> TryUpdateThreadSafeDirect(CancellationToken cancellationToken)
    {
        return Task.FromResult(false);
    }

    public Task ForceUpdate(bool enforceSuccess)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Chains the steps so the first Left skips the rest and goes to the error branch. A Right ends
    /// in the verification tuple, and its first flag decides whether Update runs.
    /// </summary>
    protected internal virtual Task Run(CancellationToken cancellationToken)
    {
        lock (_lock)
        {
            try
            {
                _isBusy = true;
                var task = GetNewVersion(cancellationToken)
                    .Do(info => _logger.Debug($"New version: {info.Version.ToString(4)}."))
                    .Do(_ => _metricLogger.Increment(UpdaterServiceSlimMetrics.VersionFound))
                    .Bind(info => Download(info, cancellationToken))
                    .Do(info => _logger.Debug($"Downloaded version: {info.Version.ToString(4)}."))
                    .Bind(Verify);

                return task.Match(res =>
                {
                    // Item1 holds the verification (Success, Error) pair and Item2 the installer
                    // file name. A failed check is logged and counted, and nothing is installed.
                    if (res.Item1.Item1)
                    {
                        _logger.Debug($"{res.Item2} verified successfully.");
                        Update();
                    }
                    else
                    {
                        _logger.Error($"Error verifying {res.Item2}. {res.Item1.Item2}");
                        _metricLogger.Increment(UpdaterServiceSlimMetrics.InstallerVerificationFailed);
                    }
                },
                err =>
                {
                    // Failures after cancellation are neither logged nor counted, so Dispose
                    // produces no error metrics.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        err.Exception.Match(
                            ex => _logger.Warn(ex, err.Message),
                            () => _logger.Warn(err.Message));

                        // Each step stores an UpdaterServiceSlimMetrics value as its error code; a
                        // code that fails the IsValid check is counted as UnknownError instead.
                        var updaterServiceSlimMetric = err.Code.IsValid<UpdaterServiceSlimMetrics>()
                            ? (UpdaterServiceSlimMetrics)err.Code
                            : UpdaterServiceSlimMetrics.UnknownError;
                        _metricLogger.Increment(updaterServiceSlimMetric);
                    }
                });
            }
            finally
            {
                _isBusy = false;
            }
        }
    }

    protected internal virtual EitherAsync<Error, LatestVersionInfo> GetNewVersion(CancellationToken cancellationToken)
    {
        var currentVersion = GetCurrentVersion();
        var bodyJson = JsonConvert.SerializeObject(new
        {
            CurrentVersion = currentVersion.ToString(4),
            ServiceSlim = true
        });
        var request = new HttpRequestMessage
        {
            RequestUri = Settings.LatestVersionFeedUrl,
            Method = HttpMethod.Post,
            Content = new StringContent(bodyJson)
        };
        return
            TryAsync(async () =>
                {
                    var resp = await _httpClient.SendAsync(request, cancellationToken);
                    // A non-success status code throws here, and TryAsync turns that into a Left.
                    resp.EnsureSuccessStatusCode();
                    var json = await resp.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<LatestVersionInfo>(json);
                }).ToEither(err => Error.New((int)UpdaterServiceSlimMetrics.ErrorRetrievingReleaseInfo, err.Message))
            .Bind(latestVerInfo =>
                latestVerInfo.Version == currentVersion
                    ? EitherAsync<Error, LatestVersionInfo>.Left(Error.New((int)UpdaterServiceSlimMetrics.NoNewerVersionImageAvailable, "No new version found"))
                    : EitherAsync<Error, LatestVersionInfo>.Right(latestVerInfo));
    }

    /// <summary>
    /// Streams the installer to the fixed download path after creating its folder. Any failure
    /// becomes ErrorReleaseInfoDownload; on success the version info passes through unchanged.
    /// </summary>
    protected internal virtual EitherAsync<Error, LatestVersionInfo> Download(LatestVersionInfo latestVerInfo, CancellationToken cancellationToken)
    {
        var request = new HttpRequestMessage
        {
            RequestUri = latestVerInfo.Download,
            Method = HttpMethod.Get
        };
        return
            TryAsync(async () =>
                {
                    var resp = await _httpClient.SendAsync(request, cancellationToken);
                    resp.EnsureSuccessStatusCode();
                    _inputOutput.CreateDownloadDirectory(_installerDownloadPath);
                    using (var fs = _inputOutput.CreateFileStream(_installerDownloadPath))
                    {
                        await resp.Content.CopyToAsync(fs);
                        return latestVerInfo;
                    }
                }).ToEither(err => Error.New((int)UpdaterServiceSlimMetrics.ErrorReleaseInfoDownload, err.Message));
    }

    /// <summary>
    /// Pairs the hash check with the file name for logging. An exception from verification becomes
    /// ErrorFileVerification, while a file that simply fails the check stays a Right with Success
    /// false.
    /// </summary>
    protected internal virtual EitherAsync<Error, (( bool Success, string? Error) verificationResult, string fileName)> Verify(LatestVersionInfo info)
    {
        var fileName = Path.GetFileName(_installerDownloadPath);
        return VerifyInstallerExecutable(_installerDownloadPath, info.Hash)
            .ToAsync()
            .BiMap(verificationResult => (
                (verificationResult.Item1, verificationResult.Item2),
                fileName
            ),
           ex => Error.New((int)UpdaterServiceSlimMetrics.ErrorFileVerification, ex.Message));
    }

    /// <summary>
    /// Returns false when the file is missing or the installer cannot be started. On success the
    /// process exits with code 0 right after launch, so true is seen only when Exit is substituted.
    /// </summary>
    protected internal virtual bool Update()
    {
        return Try(() =>
        {
            if (_inputOutput.FileExists(_installerDownloadPath))
            {
                _logger.Debug("Updating...");
                _metricLogger.Increment(UpdaterServiceSlimMetrics.UpdateStarted);
                if (!_inputOutput.StartProcess(_installerDownloadPath, _silentUpdateSwitch))
                {
                    _logger.Error("An error occurred during the update process.");
                    return false;
                }
                _inputOutput.Exit(0);
                return true;
            }
            return false;
        }).IfFail(ex =>
        {
            _logger.Error(ex, "An error occurred during the update process.");
            _metricLogger.Increment(UpdaterServiceSlimMetrics.UnknownError);
            return false;
        });
    }

    protected internal virtual Version GetCurrentVersion()
    {
        try
        {
            var executingAssembly = Assembly.GetEntryAssembly();
            if (executingAssembly != null)
            {
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(executingAssembly.Location);
                return new Version(fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart,
                    fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart);
            }
        }
        catch (Exception ex)
        {
            _logger.Debug(ex, "Retrieving the current version failed");
        }
        return new Version(0, 0, 0, 0);
    }

    /// <summary>
    /// Turns an exception from VerifyInstallerFile into a Left and reduces its result to the
    /// IsValid flag and the optional warning text.
    /// </summary>
    private Either<Exception, ( bool, string?)> VerifyInstallerExecutable(string path, string hash)
    {
        var result =  Try(() => _fileVerification.VerifyInstallerFile(path, hash)).ToEither(ex => ex);
        return result.Bind(verification =>
            {
                return Right<Exception, (bool, string?)>((verification.IsValid, verification.VerificationWarning));
            });
    }

    /// <summary>
    /// Starts one long-running loop that counts a poll, runs one cycle and then waits. Exceptions
    /// are logged, and all but OperationCanceledException are counted as UnknownError, so only
    /// cancellation ends the loop.
    /// </summary>
    private Task CheckForUpdates()
    {
        if (!Settings.CheckForUpdates)
        {
            _logger.Debug("CheckForUpdates. Ignore updates.");
            return Task.CompletedTask;
        }

        _maybePollingCancellationTokenSource = Some(new CancellationTokenSource());
        _maybePollingCancellationTokenSource.IfSome(pollingCancellationTokenSource =>
        {
            var cancellationToken = pollingCancellationTokenSource.Token;
            _maybePollingTask = Some(Task.Run(
                async () =>
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            _logger.Debug("Polling for updates...");
                            _metricLogger.Increment(UpdaterServiceSlimMetrics.Polling);
                            await Run(cancellationToken);
                        }
                        catch (OperationCanceledException)
                        {
                            _logger.Debug("OperationCanceledException");
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex, "Polling - exception happened");
                            _metricLogger.Increment(UpdaterServiceSlimMetrics.UnknownError);
                        }
                        finally
                        {
                            // The delay sits in finally, so even a failed cycle waits five minutes
                            // before the next attempt.
                            await TaskUtils.TryDelay(TimeSpan.FromMinutes(5.0), cancellationToken);
                        }
                    }
                    _logger.Debug("Polling task canceled");
                    _metricLogger.Increment(UpdaterServiceSlimMetrics.PollingTaskCanceled);
                }, cancellationToken));
        });
        return Task.CompletedTask;
    }

    /// <summary>
    /// Builds ElveraInstallerFailover.exe inside an Elvera.Desktop folder under the temp directory.
    /// The settings path is returned only when that result is empty or building it throws.
    /// </summary>
    private string GetFailoverInstallerDownloadPath(string installerDownloadPath)
    {
        return Try(() =>
        {
            var dir = Path.Combine(Path.GetTempPath(), "Elvera.Desktop");
            var path = Path.Combine(dir, "ElveraInstallerFailover.exe");
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }
            return installerDownloadPath;
        })
            .IfFail(_ =>
            {
                return installerDownloadPath;
            });
    }
}
