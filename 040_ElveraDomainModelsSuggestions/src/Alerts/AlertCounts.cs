namespace Elvera.Domain.Models.Suggestions
{
    /// <summary>
    /// TODO
    /// </summary>
    public class AlertCounts
    {
    }
}
