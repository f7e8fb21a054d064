using System.Collections.Generic;
using System.Windows;

namespace Elvera.AddIn.Interfaces
{
  public struct AlertPositionInfo
  {
    public Rect Position { get; set; }

    public MarkerPlacementType Type { get; set; }

    /// <summary>The line spacing below the line, in pixels.</summary>
    public int LineSpacing { get; set; }

    /// <summary>The paragraph's space after it, in pixels, on its last line.</summary>
    public float SpaceAfter { get; set; }

    /// <summary>
    /// Sentinel result of index -1 with an empty list, built fresh on every access.
    /// </summary>
    public static (int, List<AlertPositionInfo>) EmptyRes => (-1, new List<AlertPositionInfo>());
  }
}
