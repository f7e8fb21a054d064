namespace Elvera.Domain.Models.SDUI
{
    /// <summary>
    /// Identifies a server-described component (a card) across feed updates.
    /// </summary>
    public sealed record SDUIComponentId(string Value);
}
