/*
 * Screen placement data for drawing an alert's underline and its focused highlight.
 */
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public interface IAlertUnderline
  {
    int Top { get; set; }

    List<AlertPositionInfo> PositionInfo { get; set; }

    bool IsPositionRelative { get; set; }

    bool HasFocusedHighlight { get; }
  }
}
