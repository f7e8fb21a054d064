/*
 * Holds the desktop DPI fixed at construction, as a PointF with separate horizontal and vertical
 * values.
 */
using System.Drawing;
using Elvera.AddIn.Interfaces;
using JetBrains.Annotations;

namespace Elvera.AddIn.Connect.Providers
{
    public class DesktopDPIProvider : IDesktopDPIProvider
    {
        public DesktopDPIProvider([NotNull] PointF dpi)
        {
            DesktopDPI = dpi;
        }
        
        public PointF DesktopDPI { get; } 
    }
}
