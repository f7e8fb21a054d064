namespace Elvera.Domain.SDUI
{
    /// <summary>
    /// The switches of the server-described (SDUI) assistant feed.
    /// </summary>
    public interface ISduiSettings
    {
        bool IsSduiFeedEnabled { get; }
    }
}
