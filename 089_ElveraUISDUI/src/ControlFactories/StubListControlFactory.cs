/*
 * Builds a vertical WPF StackPanel for a content list, with one child control per item label
 * generated by the injected provider, and returns it in a generation context.
 */
using System.Windows.Controls;
using Elvera.SDUI.Core;
using Elvera.UI.SDUI.Converters;

namespace Elvera.UI.SDUI.ControlFactories
{
    public class StubListControlFactory
    {
        internal StubListControlFactory(ISDUIContentControlProvider sduiContentControlProvider)
        {
            _sduiContentControlProvider = sduiContentControlProvider;
            _converters = new SDUIConverters();
        }
        
        internal SDUIGenerationContext GetListControl(ContentList contentList)
        {
            var builder = SDUIGenerationContext.GetBuilder();

            var stackPanel = new StackPanel {Orientation = Orientation.Vertical};

            // An empty list yields a panel with no children.
            foreach (var listItem in contentList.Items)
            {
                var itemControl = _sduiContentControlProvider.GenerateContentControl(listItem.Label);
                // Each item control is registered with the builder as well as placed in the panel,
                // so the returned context carries the children alongside the top element.
                builder.Add(itemControl);
                stackPanel.Children.Add(itemControl.Element);
            }

            // The panel becomes the context's top element, keyed by the list name after
            // NameToKnownName conversion.
            builder.SetTopElement(stackPanel, _converters.NameToKnownName(contentList.Name));
            return builder.ToContext();
        }

        private readonly ISDUIContentControlProvider _sduiContentControlProvider;
        private readonly SDUIConverters _converters;
    }
}
