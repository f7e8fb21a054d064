namespace Elvera.Desktop.Attachment
{
    /// <summary>
    /// The ways the app attaches to other applications that the remote configuration can turn on
    /// per application and domain.
    /// </summary>
    public enum IntegrationKind
    {
        Sudio
    }
}
