// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
namespace UIAutomationClient.StandIn
{
    internal sealed class TextPattern : IUIAutomationTextPattern2
    {
        private readonly UiNode node;

        internal TextPattern(UiNode node)
        {
            this.node = node;
        }

        public IUIAutomationTextRange DocumentRange => new TextRange(node, 0, node.Text?.Length ?? 0);

        /// <summary>The selection, or the caret as an empty range.</summary>
        public IUIAutomationTextRangeArray GetSelection() =>
            new TextRangeArray(new TextRange(node, node.SelectionStart, node.SelectionEnd));
    }
}
