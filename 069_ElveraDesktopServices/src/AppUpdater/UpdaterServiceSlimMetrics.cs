namespace Elvera.Desktop.Services.AppUpdater;

/// <summary>
/// What the slim updater counts; the error values double as the codes of its errors.
/// </summary>
public enum UpdaterServiceSlimMetrics
{
    UnknownError,
    Polling,
    PollingTaskCanceled,
    VersionFound,
    NoNewerVersionImageAvailable,
    ErrorRetrievingReleaseInfo,
    ErrorReleaseInfoDownload,
    ErrorFileVerification,
    InstallerVerificationFailed,
    UpdateStarted
}
