/*
 * Sets up the heatmap legend as a window that never takes focus and never appears on the taskbar,
 * and shows it only through its opacity. The constructor creates the native handle at once so the
 * style changes in OnSourceInitialized apply before the window is shown. The public constants give
 * shadow margins and the legend-to-heatmap gap for code that positions it.
 */
using System.Windows;
using Elvera.Desktop.Attachment.Interop;
using Elvera.Desktop.Main.Utils;
using Elvera.Utils.PInvoke;
using Elvera.UI.Classic.Common.Utils;
using PInvoke;
using User32 = PInvoke.User32;

namespace Elvera.Desktop.Main.UserInterface.KeyTakeaways
{
    public partial class HeatmapLegend : WindowBase
    {
        public const  double ShadowMarginLeft       = 8;
        public const  double ShadowMarginTop        = 6;
        public const  double ShadowMarginRight      = 8;
        public const  double ShadowMarginBottom     = 10;
        public const  double LegendToHeatmapDistance = 8;

        public HeatmapLegend()
        {
            InitializeComponent();
            // Starts fully transparent, so it is not visible before it is positioned.
            Opacity = 0;
            this.CreateSourceIfNeeded();
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            LlamaCoreInteropStatic.SetIsOverlay(NativeHandle, true);
            // ORs WS_POPUP into the current style. The cast needs unchecked because WS_POPUP sets
            // the sign bit of an int.
            WinApi.SetWindowLong(NativeHandle, User32.WindowLongIndexFlags.GWL_STYLE,
                unchecked((int)User32.WindowStyles.WS_POPUP |
                (int)User32.GetWindowLong(NativeHandle, User32.WindowLongIndexFlags.GWL_STYLE)));
            // Since & binds tighter than |, WS_EX_APPWINDOW is cleared from the current extended
            // style before NOACTIVATE and TOOLWINDOW are added, keeping the window off the taskbar
            // and stopping it from taking focus.
            var windowLong = (int)User32.GetWindowLong(NativeHandle, User32.WindowLongIndexFlags.GWL_EXSTYLE) & ~(int)User32.WindowStylesEx.WS_EX_APPWINDOW | (int)User32.WindowStylesEx.WS_EX_NOACTIVATE | (int)User32.WindowStylesEx.WS_EX_TOOLWINDOW;
            WinApi.SetWindowLong(NativeHandle, User32.WindowLongIndexFlags.GWL_EXSTYLE, windowLong);
        }
    }
}
