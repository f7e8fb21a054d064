/*
 * Declares two enums, one naming ways formatting changes are patched and one naming
 * clipboard-reading, parsing and patching failures.
 */
namespace Elvera.Desktop.Gnar.ApplyChangesMetrics;

/// <summary>
/// Members are numbered implicitly by order, PatchedHtml as 0 and ChunkedInserts as 1.
/// </summary>
public enum ApplyChangesFormattingPatchingType
{
    PatchedHtml,
    ChunkedInserts
}

/// <summary>
/// Numbered implicitly from 0 in declaration order, so adding members at the end keeps existing
/// values unchanged.
/// </summary>
public enum ApplyChangesFormattingPatchingError
{
    ReadingClipboardUnexpectedError,
    ReadingClipboardEmptyObjectError,
    ReadingClipboardTimeoutError,
    PatchingError,
    ParsingErrorInvalidDataRanges,
    ParsingErrorOutOfRange,
    ReadingClipboardOutOfMemoryError,
    ReadingClipboardNoHtmlFormatError,
    ReadingClipboardCannotOpenError,
    ReadingClipboardLockedByOtherProcessError,
    ReadingClipboardCannotEmptyError,
    ReadingClipboardCannotSetError,
    ReadingClipboardBadDataError,
    ReadingClipboardCannotCloseError
}
