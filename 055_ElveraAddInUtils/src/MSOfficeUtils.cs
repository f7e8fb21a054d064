/*
 * Picks out a window's vertical scrollbar among its "NUIScrollbar" children.
 */
using System;

namespace Elvera.AddIn.Utils
{
    public class MSOfficeUtils
    {
        public static IntPtr FindVerticalScroll(IntPtr hwndParent)
        {
            var vertScroll = IntPtr.Zero;
            var firstScroll = WinApiStatics.FindWindowEx(hwndParent, new IntPtr(0), "NUIScrollbar", null);
            var secondScroll = WinApiStatics.FindWindowEx(hwndParent, firstScroll, "NUIScrollbar", null);

            // With at most one such child, that child is returned, or IntPtr.Zero when there are
            // none.
            if (secondScroll == IntPtr.Zero)
                return firstScroll;
          
            var firstRect = new WinApiStatics.RECT();
            var firstValid = WinApiStatics.GetWindowRect(firstScroll, ref firstRect);

            var secondRect = new WinApiStatics.RECT();
            var secondValid = WinApiStatics.GetWindowRect(secondScroll, ref secondRect);

            // The bar whose top edge is higher on screen is taken, since a horizontal bar runs
            // along the bottom. If either rectangle cannot be read, IntPtr.Zero is returned.
            if (firstValid && secondValid)
                vertScroll = firstRect.Top < secondRect.Top ? firstScroll : secondScroll;
            
            return vertScroll;
        }
    }
}
