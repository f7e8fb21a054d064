using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Elvera.AddIn.Connect.OfficeWindow;
using Elvera.AddIn.Utils;
using Xunit;

namespace Elvera.Tests.AddInConnect
{
    /// <summary>
    /// The hook on an office window's vertical scroll bar (047's OfficeWindow.WndProcOverrideNativeWindow):
    /// the scroll info Word sets on it becomes page size and scroll position events.
    /// </summary>
    public class ScrollEventsTests
    {
        private sealed class ScrollBarHook : WndProcOverrideNativeWindow
        {
            public ScrollBarHook(IntPtr hwnd) : base(hwnd)
            {
            }

            /// <summary>Word sets the scroll info of the bar (SBM_SETSCROLLINFO).</summary>
            public void SetScrollInfo(WinApiStatics.ScrollInfoMask mask, int page, int position)
            {
                var info = new WinApiStatics.SCROLLINFO { fMask = (uint)mask, nPage = (uint)page, nPos = position };
                var lParam = Marshal.AllocHGlobal(Marshal.SizeOf(info));
                try
                {
                    Marshal.StructureToPtr(info, lParam, false);
                    var message = Message.Create(Handle, 0x00E9, IntPtr.Zero, lParam);
                    WndProc(ref message);
                }
                finally
                {
                    Marshal.FreeHGlobal(lParam);
                }
            }
        }

        [Fact]
        public void PositionOnlyUpdatesKeepThePageSize()
        {
            using (var scrollBar = new Control())
            {
                var hook = new ScrollBarHook(scrollBar.Handle);
                var events = new List<ScrollPositionChangedArgs>();
                using (hook.ScrollPositionChanged.Subscribe(events.Add))
                {
                    hook.SetScrollInfo(WinApiStatics.ScrollInfoMask.SIF_PAGE | WinApiStatics.ScrollInfoMask.SIF_POS, 20, 0);
                    hook.SetScrollInfo(WinApiStatics.ScrollInfoMask.SIF_POS, 0, 5);
                    hook.SetScrollInfo(WinApiStatics.ScrollInfoMask.SIF_POS, 0, 10);
                }

                hook.ReleaseHandle();
                Assert.Equal(new[] { new ScrollPositionChangedArgs(20, 0), new ScrollPositionChangedArgs(20, 5), new ScrollPositionChangedArgs(20, 10) }, events);
            }
        }
    }
}
