/*
 * Read-only pair of an alternative operation and the replacement text that goes with it; both
 * values are set once, at construction.
 */
using Elvera.AddIn.Interfaces.MultiRangeAlerts;

namespace Elvera.AddIn.UI.ViewModel
{
    internal class AlternativeOpWithText
    {
        public AlternativeOpWithText(IAlternativeOp alternativeOp, string replacementText)
        {
            AlternativeOp = alternativeOp;
            ReplacementText = replacementText;
        }

        public IAlternativeOp AlternativeOp { get; }

        public string ReplacementText { get; }
    }
}
