using System;
using System.Runtime.InteropServices;

namespace Elvera.Desktop.Core.Accessibility
{
    /// <summary>
    /// Asks Windows whether a screen reader is running (SPI_GETSCREENREADER); where the call is
    /// not served, none is.
    /// </summary>
    public class AccessibilityStateProvider : IAccessibilityStateProvider
    {
        private const uint SpiGetScreenReader = 0x0046;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref bool pvParam, uint fWinIni);

        public bool IsScreenReaderEnabled
        {
            get
            {
                try
                {
                    var running = false;
                    return SystemParametersInfo(SpiGetScreenReader, 0, ref running, 0) && running;
                }
                catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
                {
                    return false;
                }
            }
        }
    }
}
