/*
 * Abstract WPF control base that satisfies IHighlightBoxView by explicitly forwarding that
 * interface's size and PointToScreen members to the control's own, and makes subclasses handle
 * screen-space mouse moves.
 */
using System.Windows;
using System.Windows.Controls;
using Elvera.UI.Common.Views;

namespace Elvera.Desktop.Main.UserInterface.Fluid.TouchTypist
{
	public abstract class TouchTypistHintContentBase : UserControl, IHighlightBoxView
	{
		public abstract void HandleMouseMove(Point pointToScreen);
		public virtual bool IsMouseOverQuickSettingsButton { get; set; }

		double IHighlightBoxView.ActualHeight => ActualHeight;

		double IHighlightBoxView.ActualWidth => ActualWidth;

		Point IHighlightBoxView.PointToScreen(Point point) => PointToScreen(point);
	}
}
