namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// Which of the app's surfaces an event comes from.
    /// </summary>
    public enum UiType
    {
        Assistant,
        Card,
        Classic,
        OverlayWindow
    }
}
