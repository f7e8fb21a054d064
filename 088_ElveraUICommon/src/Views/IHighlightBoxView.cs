using System.Windows;

namespace Elvera.UI.Common.Views
{
  /// <summary>
  /// A view drawn over highlighted text, measured and placed in screen coordinates.
  /// </summary>
  public interface IHighlightBoxView
  {
    double ActualHeight { get; }
    double ActualWidth { get; }
    Point PointToScreen(Point point);
  }
}
