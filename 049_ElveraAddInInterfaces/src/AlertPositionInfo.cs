using System.Collections.Generic;
using System.Windows;

namespace Elvera.AddIn.Interfaces
{
  public struct AlertPositionInfo
  {
    public Rect Position { get; set; }

    public MarkerPlacementType Type { get; set; }

    public static (int, List<AlertPositionInfo>) EmptyRes => (-1, new List<AlertPositionInfo>());
  }
}
