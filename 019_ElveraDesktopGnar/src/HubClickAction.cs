namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The hub's buttons.
    /// </summary>
    public enum HubClickAction
    {
        WhereElveraWorks,
        OpenNewDocument,
        Settings
    }
}
