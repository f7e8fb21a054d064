using System;
using System.Windows;
using System.Windows.Interop;

namespace Elvera.UI.Classic.Common.Utils
{
    public static class WindowHandleExtensions
    {
        /// <summary>
        /// The window's Win32 handle; zero before the window has been shown.
        /// </summary>
        public static IntPtr GetNativeHandle(this Window window) => new WindowInteropHelper(window).Handle;
    }
}
