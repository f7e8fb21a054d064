namespace Elvera.Domain.Models.SDUI
{
    /// <summary>
    /// Identifies a feed of server-described cards.
    /// </summary>
    public sealed record SDUIFeedId(string Value);
}
