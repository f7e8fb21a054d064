// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
namespace UIAutomationClient.StandIn
{
    internal sealed class ValuePattern : IUIAutomationValuePattern
    {
        private readonly UiNode node;

        internal ValuePattern(UiNode node)
        {
            this.node = node;
        }

        public string CurrentValue => node.Value;

        /// <summary>The application takes the new value as if the user had typed it.</summary>
        public void SetValue(string val)
        {
            if (node.Text != null)
            {
                node.Text = val;
            }
            else
            {
                node.Value = val;
            }
        }
    }
}
