// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
namespace UIAutomationClient.StandIn
{
    internal sealed class TextRangeArray : IUIAutomationTextRangeArray
    {
        private readonly IUIAutomationTextRange[] ranges;

        internal TextRangeArray(params IUIAutomationTextRange[] ranges)
        {
            this.ranges = ranges;
        }

        public int Length => ranges.Length;

        public IUIAutomationTextRange GetElement(int index) => ranges[index];
    }
}
