// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
namespace UIAutomationClient.StandIn
{
    internal sealed class LegacyIAccessiblePattern : IUIAutomationLegacyIAccessiblePattern
    {
        private readonly UiNode node;

        internal LegacyIAccessiblePattern(UiNode node)
        {
            this.node = node;
        }

        public IAccessible GetIAccessible() => (IAccessible)node.Accessible.GetTransparentProxy();
    }
}
