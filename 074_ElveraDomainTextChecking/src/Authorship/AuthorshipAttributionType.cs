/*
 * Lists the authorship attribution kinds that text can be tagged with.
 */
namespace Elvera.Domain.TextChecking.Authorship;

public enum AuthorshipAttributionType
{
    /// <summary>
    /// This is the zero value, so an unset field defaults to None.
    /// </summary>
    None,
    SelfAuthored,
    CopiedFromWebsite,
    CopiedFromDesktopApp,
    CopiedFromInternalSource,
    CopiedFromUnknownSource,
    Untracked,
    ElveraStandard,
    ElveraGenAI
}
