/*
 * Describes one monitor's DPI, resolution and whether it is the main display, compared by value.
 */
using System;
using System.Drawing;

namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public class DisplayInfo
  {
    public DisplayInfo(PointF dpi, Rectangle resolution, bool isMain)
    {
      this.Dpi = dpi;
      this.Resolution = resolution;
      this.IsMain = isMain;
    }

    /// <summary>
    /// Each access builds a new instance with zero DPI, an empty rectangle and IsMain false.
    /// </summary>
    public static DisplayInfo Default => new DisplayInfo(PointF.Empty, Rectangle.Empty, false);

    public PointF Dpi { get; }

    public Rectangle Resolution { get; }

    public bool IsMain { get; }

    public override bool Equals(object obj)
    {
      if (obj is DisplayInfo other)
        return this.Equals(other);
      return base.Equals(obj);
    }

    protected bool Equals(DisplayInfo other) => this.Dpi.Equals((object) other.Dpi) && this.Resolution.Equals((object) other.Resolution) && this.IsMain == other.IsMain;

    /// <summary>
    /// Combines the three fields by multiplying by 397 and XOR-ing, so instances equal under Equals
    /// hash alike.
    /// </summary>
    public override int GetHashCode() => (this.Dpi.GetHashCode() * 397 ^ this.Resolution.GetHashCode()) * 397 ^ this.IsMain.GetHashCode();
  }
}
