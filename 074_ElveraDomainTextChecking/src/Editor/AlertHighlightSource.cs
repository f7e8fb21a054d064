using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;

namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// An alert's underline, by the alert's id.
    /// </summary>
    public class AlertHighlightSource : RangeSource
    {
        public AlertHighlightSource(string id, Range range)
        {
            Id = id;
            HighlightKind = HighlightType.Alert;
            Range = range;
        }

        public Range Range { get; }
    }
}
