/*
 * Lists displays, names the main one, and reports whether DPI scaling is supported or needs
 * changing.
 */
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public interface IDisplaysInfo
  {
    IList<DisplayInfo> DisplayInfos { get; }
    DisplayInfo MainDisplayInfo { get; }
    bool IsDpiScalingSupported { get; }
    bool IsDpiScalingChangeRequired { get; }
  }
}
