/*
 * Centres the tooltip horizontally over its placement target, flips it above or below the target
 * depending on where the target lies, and stores in Tag a margin that places an 18-unit arrow
 * under the target's centre. Its DataContext is bound to its own PlacementTarget.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Binding = System.Windows.Data.Binding;

namespace Elvera.AddIn.UI.Resources.Controls
{
	public class ToolTipWithArrow : ToolTip
	{
		static ToolTipWithArrow()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolTipWithArrow), new FrameworkPropertyMetadata(typeof(ToolTipWithArrow)));
		}
		public ToolTipWithArrow()
		{
			Opened += ToolTipWithArrow_Opened;

			var binding = new Binding(PlacementTargetProperty.Name)
			{
				RelativeSource = new RelativeSource(RelativeSourceMode.Self)
			};

			SetBinding(DataContextProperty, binding);
		}

		private void ToolTipWithArrow_Opened(object sender, RoutedEventArgs e)
		{
			var toolTip = (ToolTip)sender;
			var placementTarget = (FrameworkElement)toolTip.PlacementTarget;

			// MenuDropAlignment is true when menus open to the left of their item, so the offset
			// sign flips to centre the tooltip either way.
			var alignmentMultipler = SystemParameters.MenuDropAlignment ? 1 : -1;
			var offsetCorrection = (toolTip.ActualWidth - placementTarget.ActualWidth) / 2;
			toolTip.HorizontalOffset = offsetCorrection * alignmentMultipler;

			const double arrowWidth = 18;
			var arrowOffset = (placementTarget.ActualWidth - arrowWidth) / 2;

			var point = placementTarget.TranslatePoint(new Point(arrowOffset, 0), toolTip);
			// A negative Y means the target's top edge lies above the tooltip, so the tooltip is
			// placed below it.
			toolTip.Placement = point.Y < 0 ? System.Windows.Controls.Primitives.PlacementMode.Bottom : System.Windows.Controls.Primitives.PlacementMode.Top;

			const int arrowLeftEdge = 5;
			toolTip.Tag = new Thickness(point.X - arrowLeftEdge, -1.5, 0, -1.5);
		}
	}
}
