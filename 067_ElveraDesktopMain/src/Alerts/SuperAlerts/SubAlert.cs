using Elvera.Common.Data;

namespace Elvera.Desktop.Main.Alerts.SuperAlerts
{
    /// <summary>
    /// One highlighted place of a super alert, with its text.
    /// </summary>
    public sealed record SubAlert(Range HighlightRange, string HighlightText);
}
