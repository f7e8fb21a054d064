using System.Windows.Documents;

namespace Elvera.UI.Classic.Common.Formatting {
    /// <summary>
    /// The inlines of one correction (its deletions and insertions) kept together, so the single
    /// correction adorner outlines and announces them as one undoable change.
    /// </summary>
    public class CorrectionGroup : Span {
    }
}
