using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Elvera.AddIn.Utils
{
    /// <summary>
    /// The user32/gdi32 calls the add-in makes on Office's windows: finding them by class and
    /// caption, their rectangles, the scroll bar's info and the desktop's DPI.
    /// </summary>
    public static class WinApiStatics
    {
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [Flags]
        public enum ScrollInfoMask : uint
        {
            SIF_RANGE = 0x1,
            SIF_PAGE = 0x2,
            SIF_POS = 0x4,
            SIF_DISABLENOSCROLL = 0x8,
            SIF_TRACKPOS = 0x10,
            SIF_ALL = SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCROLLINFO
        {
            public uint cbSize;
            public uint fMask;
            public int nMin;
            public int nMax;
            public uint nPage;
            public int nPos;
            public int nTrackPos;
        }

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowW(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>The error of the last call made with SetLastError.</summary>
        public static Win32Exception GetLastWin32Exception()
        {
            return new Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// The first child of <paramref name="parent"/> of the class; with <paramref name="searchDescendants"/>
        /// the children's children are searched too, depth first. Zero when there is none.
        /// </summary>
        public static IntPtr FindChildWindowByClassName(IntPtr parent, string className, bool searchDescendants)
        {
            var found = FindWindowEx(parent, IntPtr.Zero, className, null);
            if (found != IntPtr.Zero || !searchDescendants)
            {
                return found;
            }

            for (var child = FindWindowEx(parent, IntPtr.Zero, null, null); child != IntPtr.Zero; child = FindWindowEx(parent, child, null, null))
            {
                found = FindChildWindowByClassName(child, className, true);
                if (found != IntPtr.Zero)
                {
                    return found;
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>The vertical scroll bar among the window's children; zero when there is none.</summary>
        public static IntPtr FindVerticalScroll(this IntPtr window)
        {
            const int GWL_STYLE = -16;
            const int SBS_VERT = 0x1;
            for (var child = FindWindowEx(window, IntPtr.Zero, "ScrollBar", null); child != IntPtr.Zero; child = FindWindowEx(window, child, "ScrollBar", null))
            {
                if ((GetWindowLong(child, GWL_STYLE) & SBS_VERT) != 0)
                {
                    return child;
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>The desktop's DPI, horizontally and vertically.</summary>
        public static PointF QueryDesktopDpi()
        {
            var hdc = GetDC(IntPtr.Zero);
            try
            {
                return new PointF(GetDeviceCaps(hdc, LOGPIXELSX), GetDeviceCaps(hdc, LOGPIXELSY));
            }
            finally
            {
                ReleaseDC(IntPtr.Zero, hdc);
            }
        }
    }
}
