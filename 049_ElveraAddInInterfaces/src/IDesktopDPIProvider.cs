/*
 * Supplies the desktop DPI as a PointF, with separate X and Y values.
 */
namespace Elvera.AddIn.Interfaces
{
    using System.Drawing;

    public interface IDesktopDPIProvider
    {
        PointF DesktopDPI { get; }
    }
}
