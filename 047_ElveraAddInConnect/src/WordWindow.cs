/*
 * Wraps a Word window as an office window and passes Word's values straight through. The
 * exceptions are position and width, which it converts from points to pixels using the supplied
 * dpi.
 */
using System;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using NetOffice.WordApi;
using System.Drawing;

namespace Elvera.AddIn.Connect
{
    public class WordWindow : IOfficeWindow
    {
        private readonly Window window;

        private readonly PointF dpi;

        public WordWindow(Window window, PointF dpi)
        {
            this.window = window;
            this.dpi = dpi;
        }

        public int Id => window.UnderlyingObject.GetHashCode();

        public Document Document => window.Document;

        public string Caption => window.Caption;

        public object COMObject => window;

        public bool IsActiveWindowAvailable => true;

        /// <summary>
        /// Points become pixels at 72 points per inch: a Left of 144 points at 96 dpi gives 144 /
        /// 72 * 96 = 192, truncated to int.
        /// </summary>
        public int Left => (int)(this.window.Left / 72.0 * this.dpi.X);

        public int Width => (int)(this.window.Width / 72.0 * this.dpi.X);

        public IntPtr Hwnd => new IntPtr(this.window.Hwnd);

        public IntPtr TextAreaHwnd => WinApi.FindChildWindowByClassName(this.Hwnd, "_WwG");

        public IntPtr VScrollHwnd
        {
            get
            {
                try
                {
                    return WinApi.FindWindowEx(WinApi.FindChildWindowByClassName(this.Hwnd, "_WwB"), new IntPtr(0),
                        "NUIScrollbar", "Vertical");
                }
                catch
                {
                    return IntPtr.Zero;
                }
            }
        }
    }
}
