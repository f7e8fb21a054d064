/*
 * Holds the desktop DPI passed in at construction, as X and Y values, for later reads.
 */
using Elvera.AddIn.Interfaces;
using System.Drawing;

namespace Elvera.AddIn.Connect
{
    public class DesktopDPIProvider : IDesktopDPIProvider
    {
        public DesktopDPIProvider(PointF dpi)
        {
            DesktopDPI = dpi;
        }

        public PointF DesktopDPI { get; }
    }
}
