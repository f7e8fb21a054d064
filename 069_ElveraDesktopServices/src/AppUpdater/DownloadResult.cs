/*
 * Declares the outcome of an update download and the category of failure when one occurs.
 */
namespace Elvera.Desktop.Services.AppUpdater;

public enum DownloadResult
{
    Failure,
    Success,
    NoUpdate
}

public enum DownloadResultFailureReason
{
    VersionParsingError,
    VersionRequestError,
    EmptyVersionResponseError,
    FileDownloadError,
    FileVerificationError,
    OperationCancelled,
    Unknown
}
