/*
 * Subclasses a native window by handle and turns two of its messages into Rx streams. Each
 * set-scroll-info message updates the remembered page size and scroll position from whichever
 * fields its mask marks as present, then pushes both values onto one subject.
 * ScrollPositionChanged pairs them back into ScrollPositionChangedArgs. Window position changes
 * are pushed as Unit notifications. The base handler runs first, so the window processes each
 * message before observers see it.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Elvera.AddIn.Utils;
using System.Reactive.Subjects;
using Elvera.Multitasking;

namespace Elvera.AddIn.Connect.OfficeWindow
{
	public class WndProcOverrideNativeWindow : NativeWindow
	{
		public WndProcOverrideNativeWindow(IntPtr windowHwnd)
		{
			this.AssignHandle(windowHwnd);
		}
		private readonly Subject<int> scrollPositionChanged = new Subject<int>();
		private int lastPageSize;
		private int lastScrollPosition;
		public IObservable<ScrollPositionChangedArgs> ScrollPositionChanged => this
			.scrollPositionChanged
			.Buffer(2, 2) // {pageSize, scroll}, {pageSize, scroll}
			.Select(events => new ScrollPositionChangedArgs(events[0], events[1]));

		private readonly Subject<Unit> windowPositionChanged = new Subject<Unit>();
		public IObservable<Unit> WindowPositionChanged => this.windowPositionChanged;

		/// <see cref="NativeWindow.WndProc(ref Message)"/>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);

			switch (m.Msg)
			{
				case 0x00E9:
					// SBM_SETSCROLLINFO
					var scrollInfo = (WinApiStatics.SCROLLINFO)Marshal.PtrToStructure(m.LParam, typeof(WinApiStatics.SCROLLINFO));
					if ((scrollInfo.fMask & (uint)WinApiStatics.ScrollInfoMask.SIF_PAGE) == (uint)WinApiStatics.ScrollInfoMask.SIF_PAGE)
					{
						this.lastPageSize = (int)scrollInfo.nPage;
					}

					if ((scrollInfo.fMask & (uint)WinApiStatics.ScrollInfoMask.SIF_POS) == (uint)WinApiStatics.ScrollInfoMask.SIF_POS)
					{
						this.lastScrollPosition = scrollInfo.nPos;
					}

					// A field not in the mask keeps its last value; for example, a position-only
					// update to 40 after an earlier page size of 10 yields pageSize 10, scroll 40.
					if ((scrollInfo.fMask & ((uint)WinApiStatics.ScrollInfoMask.SIF_PAGE | (uint)WinApiStatics.ScrollInfoMask.SIF_POS)) != 0)
					{
						this.scrollPositionChanged.OnNext(this.lastPageSize);
						this.scrollPositionChanged.OnNext(this.lastScrollPosition);
					}
					break;
				case 0x0047:
					// WM_WINDOWPOSCHANGED
					this.windowPositionChanged.OnNext(Unit.Default);
					break;
			}
		}
	}
}
