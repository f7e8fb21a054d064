using System;
using System.Threading;
using System.Threading.Tasks;

namespace Elvera.Desktop.Services.AppUpdater;

/// <summary>
/// Keeps the app up to date: polls the update feed, downloads and verifies a newer installer and
/// runs it.
/// </summary>
public interface IUpdaterService : IDisposable
{
    IUpdaterSettingsProvider Settings { get; }

    /// <summary>
    /// True while an update check, download or install runs.
    /// </summary>
    bool IsBusy { get; }

    Task StartPolling();

    void CancelUpdate();

    Task TryUpdateThreadSafe(bool delayUpdate = true);

    Task<bool> TryUpdateThreadSafeDirect(CancellationToken cancellationToken);

    Task ForceUpdate(bool enforceSuccess);
}
