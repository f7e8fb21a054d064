using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Elvera.AddIn.Interfaces.Diagnostics;

namespace Elvera.AddIn.Utils.Diagnostics
{
    /// <summary>
    /// The displays as Windows reports them now, with the desktop's DPI. Windows 8.1 and later
    /// scale per display; the add-in then needs Office's "optimize for compatibility" setting when
    /// displays of different DPI are attached.
    /// </summary>
    public class DisplaysInfo : IDisplaysInfo
    {
        public DisplaysInfo(Version osVersion)
        {
            var desktopDpi = DesktopDpi();
            DisplayInfos = Screen.AllScreens.Select(s => new DisplayInfo(MonitorDpi(s, desktopDpi), s.Bounds, s.Primary)).ToList();
            MainDisplayInfo = DisplayInfos.FirstOrDefault(d => d.IsMain) ?? DisplayInfo.Default;
            IsDpiScalingSupported = osVersion >= new Version(6, 3);
        }

        public IList<DisplayInfo> DisplayInfos { get; }

        public DisplayInfo MainDisplayInfo { get; }

        public bool IsDpiScalingSupported { get; }

        public bool IsDpiScalingChangeRequired => IsDpiScalingSupported && DisplayInfos.Select(d => d.Dpi).Distinct().Count() > 1;

        /// <summary>The display's own DPI (Windows 8.1 and later); the desktop's where Windows can't tell.</summary>
        private static PointF MonitorDpi(Screen screen, PointF desktopDpi)
        {
            try
            {
                var center = new Point(screen.Bounds.Left + screen.Bounds.Width / 2, screen.Bounds.Top + screen.Bounds.Height / 2);
                var monitor = MonitorFromPoint(center, MONITOR_DEFAULTTONEAREST);
                return GetDpiForMonitor(monitor, MDT_EFFECTIVE_DPI, out var x, out var y) == 0 ? new PointF(x, y) : desktopDpi;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return desktopDpi;
            }
        }

        private const uint MONITOR_DEFAULTTONEAREST = 2;
        private const int MDT_EFFECTIVE_DPI = 0;

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromPoint(Point pt, uint flags);

        [DllImport("shcore.dll")]
        private static extern int GetDpiForMonitor(IntPtr monitor, int dpiType, out uint dpiX, out uint dpiY);

        private static PointF DesktopDpi()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new PointF(graphics.DpiX, graphics.DpiY);
            }
        }
    }
}
