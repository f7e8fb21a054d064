/*
 * Adapts a NetOffice Word window to the add-in's office-window interfaces. Its geometry is
 * converted from points to pixels. The native handles of the frame, text area and vertical scroll
 * bar are looked up again on each access through Win32 helpers. Each instance takes a new Id from
 * IdGenerator, which its log lines use. The constructor stores the window, DPI and lookup mode
 * before calling InitNativeWindowEvents, so those fields are set by then.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using LanguageExt;
using NetOffice.WordApi;
using System;
using System.Drawing;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;

namespace Elvera.AddIn.Connect.OfficeWindow
{
	public class WordWindow : BaseWindow, IOfficeWindow, IScrollOrPositionChangingOfficeWindow, IDisposable
	{
		private readonly Window window;

		private readonly bool findHwndByCaption;

		private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<WordWindow>();

		public int Id { get; }

		public Document Document => window.Document;

		public Option<CensoredTextSearchType> GetCensoredTextSearchType() => Option<CensoredTextSearchType>.None;

		public string Caption => window.Caption;

		public object COMObject => window;

		public bool IsActiveWindowAvailable => true;

		public PointF Dpi { get; }

		/// <summary>
		/// Word reports points, 72 per inch: dividing by 72 and multiplying by DPI gives pixels, so
		/// 144 points at 96 DPI is 192 pixels. All four values use the horizontal DPI.
		/// </summary>
		public int Top => (int)(window.Top / 72d * Dpi.X);

		public int Left => (int)(window.Left / 72d * Dpi.X);

		public int Width => (int)(window.Width / 72d * Dpi.X);

		public int Height => (int)(window.Height / 72d * Dpi.X);

		public override IntPtr Hwnd
		{
			get
			{
				// In caption mode the top-level window is found by its title: the window caption,
				// " - ", then the application caption. Otherwise Word's own handle is used. A
				// failed caption search is logged, but its zero handle is still returned, so
				// callers must check for IntPtr.Zero.
				IntPtr intPtr = (findHwndByCaption ? WinApiStatics.FindWindowW(null, window.Caption + " - " + window.Application.Caption) : new IntPtr(window.Hwnd));
				if (!(intPtr == IntPtr.Zero) || !findHwndByCaption)
				{
					return intPtr;
				}
				log.Error("Failed to find Word window \"" + window.Caption + " - " + window.Application.Caption + "\"." + $". e = {WinApiStatics.GetLastWin32Exception()}");
				return intPtr;
			}
		}

		public override IntPtr TextAreaHwnd
		{
			get
			{
				// Searches the frame for the child window with the given class name; a zero result
				// is logged and returned.
				IntPtr intPtr = WinApiStatics.FindChildWindowByClassName(Hwnd, "_WwG", false);
				if (intPtr == IntPtr.Zero)
				{
					log.Error($"Failed to find parent window for Word. e = {WinApiStatics.GetLastWin32Exception()}");
				}
				return intPtr;
			}
		}

		public override IntPtr VScrollHwnd
		{
			get
			{
				// The scroll search still runs when the child was not found. Any exception is
				// logged and turned into IntPtr.Zero, so this getter does not throw.
				try
				{
					IntPtr intPtr = WinApiStatics.FindChildWindowByClassName(Hwnd, "_WwB", false);
					if (intPtr == IntPtr.Zero)
					{
						log.Error($"Failed to find child window for Word. e = {WinApiStatics.GetLastWin32Exception()}");
					}
					IntPtr intPtr2 = MSOfficeUtils.FindVerticalScroll(intPtr);
					if (intPtr2 == IntPtr.Zero)
					{
						log.Error($"Failed to find vertical scroll for Word. e = {WinApiStatics.GetLastWin32Exception()}");
					}
					return intPtr2;
				}
				catch (Exception ex)
				{
					log.ErrorException("Failed to find VScrollHwnd for Word", ex);
					return IntPtr.Zero;
				}
			}
		}

		public bool IsOutlookInline => false;

		public WordWindow(Window window, PointF dpi, bool findHwndByCaption, IScheduler dispatcherScheduler)
			: base(dispatcherScheduler)
		{
			Id = IdGenerator.GetNextIdInt();
			log.Debug($".ctor '{Id}'");
			this.window = window;
			Dpi = dpi;
			this.findHwndByCaption = findHwndByCaption;
			InitNativeWindowEvents();
		}

		public override string ToString()
		{
			// Passes accessors for identity, disposal state, captions, pane and geometry, so the
			// helper can render the window's state for logs.
			return Helpers.SerializeOfficeWindow(this, (WordWindow x) => x.Id, (WordWindow x) => x.window.Creator, (WordWindow x) => x.window.IsDisposed, (WordWindow x) => x.window.IsCurrentlyDisposing, (WordWindow x) => x.window.Visible, (WordWindow x) => x.window.Caption, (WordWindow x) => x.window.Application.Caption, (WordWindow x) => x.window.ActivePane.BrowseWidth, (WordWindow x) => x.window.ActivePane.Creator, (WordWindow x) => x.window.Active, (WordWindow x) => x.window.Type, (WordWindow x) => x.window.Hwnd, (WordWindow x) => x.window.Top, (WordWindow x) => x.window.Left, (WordWindow x) => x.window.Height, (WordWindow x) => x.window.UsableHeight, (WordWindow x) => x.window.Width, (WordWindow x) => x.window.UsableWidth);
		}

		public override void Dispose()
		{
			log.Debug($"Dispose '{Id}'");
			base.Dispose();
		}
	}
}
