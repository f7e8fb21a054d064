namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// Which feature wrote a change into the text field.
    /// </summary>
    public enum ApplyChangesSource
    {
        TouchTypistHotkey,
        TouchTypistFromHotkey,
        TouchTypistSinglePreview,
        TouchTypistReversion,
        vBarGenerated
    }
}
