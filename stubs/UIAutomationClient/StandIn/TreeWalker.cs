// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
namespace UIAutomationClient.StandIn
{
    /// <summary>
    /// Walks the nodes that match its condition. The desktop root belongs to every view: it is the
    /// last parent there is.
    /// </summary>
    internal sealed class TreeWalker : IUIAutomationTreeWalker
    {
        private readonly Condition condition;

        internal TreeWalker(IUIAutomationCondition condition)
        {
            this.condition = (Condition)condition;
        }

        public IUIAutomationElement GetParentElement(IUIAutomationElement element) =>
            GetParentElementBuildCache(element, null);

        public IUIAutomationElement GetParentElementBuildCache(IUIAutomationElement element, IUIAutomationCacheRequest cacheRequest)
        {
            var parent = InView(Element.NodeOf(element).Parent);
            return parent == null ? null : new Element(parent, cacheRequest);
        }

        public IUIAutomationElement NormalizeElementBuildCache(IUIAutomationElement element, IUIAutomationCacheRequest cacheRequest)
        {
            var node = InView(Element.NodeOf(element));
            return node == null ? null : new Element(node, cacheRequest);
        }

        private UiNode InView(UiNode node)
        {
            while (node != null && node != UiDesktop.Root && !condition.Matches(node))
            {
                node = node.Parent;
            }

            return node;
        }
    }
}
