/*
 * Presents one updater that forwards every call to an inner updater chosen by the update-failover
 * feature flag: UpdaterServiceSlim when failover is on, the full UpdaterService otherwise. The
 * inner service is built and started in the constructor and held in an Option. When it is absent,
 * StartPolling and the update calls complete at once and TryUpdateThreadSafeDirect yields false. A
 * feature change starts a background rebuild that waits for the current updater to go idle before
 * replacing it. The same listener collection is handed to each new inner service.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Abstractions;
using Elvera.Common.Abstractions.IO;
using Elvera.Common.Batteries.ExtensionMethods;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Security;
using Elvera.Desktop.Experimentation.Framework;
using Elvera.Desktop.Features;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.ElveraBusiness.Abstractions.Passport;
using Elvera.Tracking;
using Elvera.Utils;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Services.AppUpdater;

public sealed class UpdaterServiceAggregator : IUpdaterService
{
    public ListenerCollection<IAppUpdaterListener> Listeners { get; } = new();

    public UpdaterServiceAggregator
    (
        IFileDownloader fileDownloader,
        ISafeHttpClient httpClient,
        IUpdaterSettingsProvider settingsProvider,
        IAppIdentityProvider appIdentityProvider,
        IAuthManager authManager,
        IPassportManager passportManager,
        IExperimentSettingsProvider experimentsProvider,
        ITaskRunner taskRunner,
        IFeatureAvailabilityProvider featureAvailabilityProvider,
        IFileVerification fileVerification,
        IFileSystem fileSystem,
        IProcessRunner processRunner,
        Elvera.Tracking.IInfoStorage infoStorage,
        ReleaseChannelConfiguration releaseChannelConfiguration
    )
    {
        _settingsProvider = settingsProvider;
        _fileDownloader = fileDownloader;
        _httpClient = httpClient;
        _appIdentityProvider = appIdentityProvider;
        _authManager = authManager;
        _passportManager = passportManager;
        _experimentsProvider = experimentsProvider;
        _taskRunner = taskRunner;
        _featureAvailabilityProvider = featureAvailabilityProvider;
        _fileVerification = fileVerification;
        _fileSystem = fileSystem;
        _processRunner = processRunner;
        _infoStorage = infoStorage;
        _releaseChannelConfiguration = releaseChannelConfiguration;

        // The inner service is built before subscribing to feature changes, so a change event
        // cannot start a rebuild while the first service is still being constructed.
        CreateService();
        _isInitialized = true;
        _featureAvailabilityProvider.FeatureChanged += OnFeatureChanged;
    }

    public IUpdaterSettingsProvider Settings => _settingsProvider;

    public bool IsBusy => _maybeUpdaterService.Map(s => s.IsBusy).IfNone(false);

    public void Dispose()
    {
        _featureAvailabilityProvider.FeatureChanged -= OnFeatureChanged;
        // Unsubscribing first stops a late feature change from building a new inner service after
        // disposal; clearing the Option then turns every forwarding method into a no-op.
        _maybeUpdaterService.IfSome(s => s.Dispose());
        _maybeUpdaterService = None;
    }

    public Task StartPolling()
    {
        return _maybeUpdaterService.Match(
            s => s.StartPolling(),
            () => Task.CompletedTask
        );
    }
    public void CancelUpdate()
    {
        _maybeUpdaterService.IfSome(s => s.CancelUpdate());
    }

    public Task TryUpdateThreadSafe(bool delayUpdate = true)
    {
        return _maybeUpdaterService.Match(
            s => s.TryUpdateThreadSafe(delayUpdate),
            () => Task.CompletedTask
        );
    }

    public Task<bool> TryUpdateThreadSafeDirect(CancellationToken cancellationToken)
    {
        return _maybeUpdaterService.Match(
            s => s.TryUpdateThreadSafeDirect(cancellationToken),
            () => Task.FromResult(false)
        );
    }

    public Task ForceUpdate(bool enforceSuccess)
    {
        return _maybeUpdaterService.Match(
                s => s.ForceUpdate(enforceSuccess),
                () => Task.CompletedTask
            );
    }

    internal Option<IUpdaterService> _maybeUpdaterService = None;

    private void OnFeatureChanged()
    {
        // Not awaited, because the rebuild may wait up to 30 seconds for an idle updater and the
        // event handler should not block that long.
        TryCreateServiceAsync().DontAwait("background task");
    }
    // CreateService is not calling frerquently, recreate by lock.
    private static readonly object _syncObj = new();

    /// <summary>
    /// Disposes any current inner service, reads the failover flag, builds the matching
    /// implementation and starts its polling without awaiting. The lock is static, so rebuilds are
    /// serialized across all aggregator instances.
    /// </summary>
    private void CreateService()
    {
        lock (_syncObj)
        {
            _maybeUpdaterService.IfSome(s => s.Dispose());

            _isFailoverEnabled = _featureAvailabilityProvider.IsUpdateFailoverEnabled;
            if (_isFailoverEnabled)
                _maybeUpdaterService = new UpdaterServiceSlim(_settingsProvider, Listeners, _releaseChannelConfiguration);
            else
                _maybeUpdaterService = new UpdaterService(
                    _fileDownloader,
                    _httpClient,
                    _settingsProvider,
                    _appIdentityProvider,
                    _authManager,
                    _passportManager,
                    _experimentsProvider,
                    _taskRunner,
                    _fileVerification,
                    _fileSystem,
                    _processRunner,
                    _infoStorage,
                    Listeners,
                    new RandomNumberGenerator(),
                    _releaseChannelConfiguration
                );
            // For UpdaterServiceSlim this returns a completed task, because that class starts its
            // own polling loop from its constructor.
            _maybeUpdaterService.IfSome(s => s.StartPolling().DontAwait("background task"));
        }
    }

    /// <summary>
    /// Busy-wait budget in milliseconds; with the 100 ms step below, this allows up to 300 checks
    /// before the rebuild goes ahead anyway.
    /// </summary>
    const int _busyTimeout = 30_000;
    const int _busyInterval = 100;

    readonly bool _isInitialized;
    readonly IFileDownloader _fileDownloader;
    readonly ISafeHttpClient _httpClient;

    readonly IAppIdentityProvider _appIdentityProvider;
    readonly IAuthManager _authManager;
    readonly IPassportManager _passportManager;
    readonly IExperimentSettingsProvider _experimentsProvider;
    readonly ITaskRunner _taskRunner;
    readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
    readonly IFileVerification _fileVerification;
    readonly IFileSystem _fileSystem;
    readonly IProcessRunner _processRunner;
    readonly IInfoStorage _infoStorage;
    readonly IUpdaterSettingsProvider _settingsProvider;
    readonly ReleaseChannelConfiguration _releaseChannelConfiguration;
    /// <summary>
    /// Volatile because it is written under the lock in CreateService and read from the background
    /// rebuild task.
    /// </summary>
    volatile bool _isFailoverEnabled;

    /// <summary>
    /// Rebuilds only when the flag differs from the one the current service was built with, so
    /// events that leave this flag unchanged do nothing.
    /// </summary>
    async Task TryCreateServiceAsync()
    {
        if (!_isInitialized || _isFailoverEnabled != _featureAvailabilityProvider.IsUpdateFailoverEnabled)
        {
            var timer = 0;
            await _maybeUpdaterService.IfSomeAsync(async s =>
            {
                // Waits while an update is in progress and counts elapsed time in 100 ms steps;
                // once 30 000 ms have been counted, the rebuild proceeds even if the updater is
                // still busy.
                while (s.IsBusy && timer < _busyTimeout)
                {
                    await TaskUtils.TryDelay(TimeSpan.FromMilliseconds(_busyInterval));
                    timer += _busyInterval;
                }
                // Checked again after the wait, because the flag may have flipped back, or another
                // rebuild may already have applied it, during the delay.
                if (!_isInitialized || _isFailoverEnabled != _featureAvailabilityProvider.IsUpdateFailoverEnabled)
                {
                    CreateService();
                }
            });
            return;
        }
    }
}
