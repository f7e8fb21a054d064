/*
 * Saved task pane bounds and an integer dock position.
 */
using System.Windows;

namespace Elvera.AddIn.Interfaces
{
  public class UserTaskPaneSettings
  {
    public Rect TaskPaneRect { get; set; }

    public int TaskPaneDockPosition { get; set; }
  }
}
