using Elvera.Common.Batteries.Events;
using Elvera.Domain.TextChecking.Editor;

namespace Elvera.UI.Classic.LongForm
{
    /// <summary>
    /// Whether a long document is checked only in part, and which part.
    /// </summary>
    public interface IDocumentRangeProcessingInfo
    {
        bool IsLimitEnabled { get; }

        event Event<bool> IsLimitEnabledChanged;

        event Event<DocumentRangeMode> DocumentRangeModeChanged;
    }
}
