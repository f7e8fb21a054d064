/*
 * Wraps a generated child control in a vertical scroll area. GetScrollControl has the content
 * provider build the child, adds the child's context to a fresh builder, and then sets a
 * ScrollViewer holding the child's element as the top element, with its max height converted from
 * rem units and its name mapped by the converters.
 */
using System.Windows;
using System.Windows.Controls;
using Elvera.SDUI.Core;
using Elvera.UI.SDUI.Converters;

namespace Elvera.UI.SDUI.ControlFactories;

public class StubScrollControlFactory
{
	private readonly ISDUIContentControlProvider _sduiContentControlProvider;

	private readonly SDUIConverters _sduiConverters;

	internal StubScrollControlFactory(ISDUIContentControlProvider sduiContentControlProvider)
	{
		_sduiContentControlProvider = sduiContentControlProvider;
		_sduiConverters = new SDUIConverters();
	}

	internal SDUIGenerationContext GetScrollControl(ContentScroll contentScroll)
	{
		SDUIGenerationContext.Builder builder = SDUIGenerationContext.GetBuilder();
		SDUIGenerationContext sDUIGenerationContext = _sduiContentControlProvider.GenerateContentControl(contentScroll.Child);
		builder.Add(sDUIGenerationContext);
		// Because horizontal scrolling is disabled, the child is laid out to the viewer's width. A
		// vertical bar appears only when the content is taller than MaxHeight.
		ScrollViewer element = new ScrollViewer
		{
			VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
			HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
			MaxHeight = _sduiConverters.RemSizeToDouble(contentScroll.MaxHeight),
			Content = sDUIGenerationContext.Element
		};
		builder.SetTopElement(element, _sduiConverters.NameToKnownName(contentScroll.Name));
		return builder.ToContext();
	}
}
