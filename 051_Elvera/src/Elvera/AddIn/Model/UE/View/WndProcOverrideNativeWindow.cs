/*
 * Hooks an existing window handle and watches its messages after the window's default processing
 * has run. Scroll-info updates are pushed as a page value followed by a position value into one
 * subject, and window-position changes go into another. ScrollPositionChanged regroups that stream
 * two at a time, so each pair relies on page always being pushed before position.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Elvera.AddIn.Utils;
using static Elvera.AddIn.Utils.WinApiStatics;

namespace Elvera.AddIn.Model.UE.View
{
    internal class WndProcOverrideNativeWindow : NativeWindow
    {
        private const int SBM_SETSCROLLINFO = 0x00E9;
        private const int WM_WINDOWPOSCHANGED = 0x0047;
        private const uint SIF_PAGE = 0x2;
        private const uint SIF_POS = 0x4;

        /// <summary>
        /// Gets the observable sequence of scroll position change events.
        /// </summary>
        public IObservable<ScrollPositionChangedArgs> ScrollPositionChanged =>
            scrollPositionChanged.Buffer(2, 2).Select(events => new ScrollPositionChangedArgs(events[0], events[1]));

        /// <summary>
        /// Gets the observable sequence of window position change events.
        /// </summary>
        public IObservable<Unit> WindowPositionChanged => windowPositionChanged;
        
        private readonly Subject<int> scrollPositionChanged = new Subject<int>();
        private readonly Subject<Unit> windowPositionChanged = new Subject<Unit>();
        /// <summary>
        /// Hold the latest known page and position, so a message that sets only one of them still
        /// reports both.
        /// </summary>
        private int lastPage;
        private int lastPos;

        /// <summary>
        /// Initializes a new instance of the WndProcOverrideNativeWindow class.
        /// </summary>
        /// <param name="windowHwnd">The window handle to be assigned.</param>
        public WndProcOverrideNativeWindow(IntPtr windowHwnd)
        {
            AssignHandle(windowHwnd);
        }

        protected override void WndProc(ref Message m)
        {
            // Default handling runs first, so observers are notified only after the window has
            // applied the message.
            base.WndProc(ref m);

            if (m.Msg == SBM_SETSCROLLINFO)
            {
                // For this message, lParam points to a SCROLLINFO, which is copied into a managed
                // struct here.
                SCROLLINFO scrollinfo = (SCROLLINFO)Marshal.PtrToStructure(m.LParam, typeof(SCROLLINFO));
                if ((scrollinfo.fMask & SIF_PAGE) == SIF_PAGE)
                {
                    lastPage = (int)scrollinfo.nPage;
                }

                if ((scrollinfo.fMask & SIF_POS) == SIF_POS)
                {
                    lastPos = scrollinfo.nPos;
                }

                // If only SIF_POS is set with nPos 40 and the stored page is 10, the pushes are 10
                // then 40, giving "pageSize = 10; scroll = 40".
                if ((scrollinfo.fMask & (SIF_PAGE | SIF_POS)) != 0)
                {
                    scrollPositionChanged.OnNext(lastPage);
                    scrollPositionChanged.OnNext(lastPos);
                }
            }

            if (m.Msg == WM_WINDOWPOSCHANGED)
            {
                windowPositionChanged.OnNext(Unit.Default);
            }
        }
    }
}
