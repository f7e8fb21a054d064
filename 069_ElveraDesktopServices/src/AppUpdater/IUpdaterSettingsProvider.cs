using System;

namespace Elvera.Desktop.Services.AppUpdater;

public interface IUpdaterSettingsProvider
{
    /// <summary>
    /// Whether the app looks for updates at all.
    /// </summary>
    bool CheckForUpdates { get; }

    /// <summary>
    /// The feed that answers the running version with the latest release.
    /// </summary>
    Uri LatestVersionFeedUrl { get; }

    /// <summary>
    /// Where a downloaded installer is written.
    /// </summary>
    string InstallerDownloadPath { get; }
}
