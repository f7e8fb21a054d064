// Stand-in for the Windows host API: UI Automation's element tree, held in memory. A test or
// example builds it and plays the user (focus, typing, selection); the client reads it.
using System.Collections.Generic;

namespace UIAutomationClient.StandIn
{
    internal sealed class ElementArray : IUIAutomationElementArray
    {
        private readonly IReadOnlyList<IUIAutomationElement> elements;

        internal ElementArray(IReadOnlyList<IUIAutomationElement> elements)
        {
            this.elements = elements;
        }

        public int Length => elements.Count;

        public IUIAutomationElement GetElement(int index) => elements[index];
    }
}
