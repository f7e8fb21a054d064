namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// Which notice told the user that a long document is checked only in part.
    /// </summary>
    public enum LongDocumentNotificationType
    {
        AssistantHint,
        NotEditable
    }
}
