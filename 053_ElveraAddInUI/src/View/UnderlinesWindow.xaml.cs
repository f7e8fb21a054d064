/*
 * Creates a transparent overlay window that is reparented as a child of a native text area window
 * and redraws underlines through visualHost on every WPF render frame. The constructor stores the
 * parent and vertical scrollbar handles. Once the native handle exists, OnSourceInitialized hooks
 * the scrollbar, adds the child style, reparents the window and makes it transparent to mouse
 * input. Loaded sizes the window to the primary screen and subscribes to
 * CompositionTarget.Rendering, and OnClosed removes the scrollbar hook, the Rx subscription and
 * the render handler. Scrolling clears the drawing and pauses rendering until the scroll position
 * has stayed unchanged for half a second.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using ILoggerEx = Elvera.Logging.ILoggerEx;

namespace Elvera.AddIn.UI.View
{
  public partial class UnderlinesWindow
  {
    private const int GWL_STYLE = -16;
    private const int GWL_EXSTYLE = -20;
    private const int WS_CHILD = 0x40000000;
    private const int WS_EX_TRANSPARENT = 0x20;

    private readonly ILoggerEx log = global::Elvera.Logging.Logging.GetLogger<UnderlinesWindow>();

    private readonly IntPtr parentHwnd;

    private readonly IntPtr vScrollHwnd;

    public UnderlinesWindow(IntPtr parentHwnd, IntPtr vscrollHwnd)
    {
      using (log.DebugTraceMethod("UnderlinesWindow.ctor"))
      {
        InitializeComponent();
        this.parentHwnd = parentHwnd;
        vScrollHwnd = vscrollHwnd;

        var wih = new System.Windows.Interop.WindowInteropHelper(this);
        // Manual startup location keeps WPF from placing the window itself.
        wih.Owner = parentHwnd;
        WindowStartupLocation = WindowStartupLocation.Manual;

        Loaded += UnderlinesWindow_Loaded;
      }
    }

    private bool isClosed;

    protected override void OnClosed(EventArgs e)
    {
      using (log.DebugTraceMethod("On closed"))
      {
        isClosed = true;
        base.OnClosed(e);
        try
        {
          compositeDisposable?.Dispose();
          wndProcOverrrideNativeWindow?.ReleaseHandle();
          System.Windows.Media.CompositionTarget.Rendering -= CompositionTarget_Rendering;
        }
        catch (Exception ex)
        {
          log.DebugException("Can't dispose/release handle", ex);
        }
      }
    }

    private WndProcOverrrideNativeWindow wndProcOverrrideNativeWindow;
    private CompositeDisposable compositeDisposable;

    private void InitVScrollEvents()
    {
      using (log.DebugTraceMethod("Init VScroll events"))
      {
        // Without a scrollbar handle nothing is hooked, and the null-conditional calls in OnClosed
        // then skip this cleanup.
        if (vScrollHwnd == IntPtr.Zero)
        {
          return;
        }
        wndProcOverrrideNativeWindow = new WndProcOverrrideNativeWindow();
        wndProcOverrrideNativeWindow.AssignHandle(vScrollHwnd);
        // Each new scroll position clears and stops rendering at once; Throttle emits only after
        // 0.5 seconds without another change, so rendering resumes once scrolling stops.
        compositeDisposable = new CompositeDisposable(wndProcOverrrideNativeWindow.ScrollPosition
          .DistinctUntilChanged().Do(_ => visualHost.ClearAndStopRendering()).Throttle(TimeSpan.FromSeconds(0.5))
          .Subscribe(_ => visualHost.ResumeRendering()));
      }
    }

    private void UnderlinesWindow_Loaded(object sender, RoutedEventArgs e)
    {
      EnsurePosition();
      System.Windows.Media.CompositionTarget.Rendering += CompositionTarget_Rendering;
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
      using (log.DebugTraceMethod($"parentHwnd = {parentHwnd}, vScrollHwnd = {vScrollHwnd},"))
      {
        base.OnSourceInitialized(e);
        var windowHwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
        log.Debug("Window handle = {0}", windowHwnd);

        InitVScrollEvents();

        // WS_CHILD is combined with the existing style before SetParent so the window acts as a
        // child of the parent; WS_EX_TRANSPARENT lets mouse input pass through to the window
        // beneath.
        var style = WinApi.GetWindowLong(windowHwnd, GWL_STYLE);
        WinApi.SetWindowLong(windowHwnd, GWL_STYLE, style | WS_CHILD);

        WinApi.SetParent(windowHwnd, parentHwnd);

        var extended = WinApi.GetWindowLong(windowHwnd, GWL_EXSTYLE);
        WinApi.SetWindowLong(windowHwnd, GWL_EXSTYLE, extended | WS_EX_TRANSPARENT);
      }
    }

    private void CompositionTarget_Rendering(object sender, EventArgs e)
    {
      if (IsVisible)
      {
        visualHost.Redraw1();
      }
    }

    public void EnsurePosition()
    {
      using (log.DebugTraceMethod($"IsLoaded = {IsLoaded}"))
      {
        if (IsLoaded)
        {
          var dpi = WinApi.QueryDesktopDpi();
          // The scale factor is the desktop DPI divided by the 96 DPI baseline on each axis.
          var dpiRatio = new PointF(dpi.X/96, dpi.Y/96);
          visualHost.SetDpiRatio(dpiRatio);

          log.Debug($"dpiRatio = ({dpiRatio.X}, {dpiRatio.Y})");

          // The window covers the whole primary screen in device-independent units; nothing is
          // changed before Loaded.
          Height = SystemParameters.PrimaryScreenHeight;
          Width = SystemParameters.PrimaryScreenWidth;

          log.Debug($"Height = {Height}, Width = {Width}; PrimaryScreenHeight={SystemParameters.PrimaryScreenHeight}, PrimaryScreenWidth={SystemParameters.PrimaryScreenWidth} ");
        }
      }
    }

    public void Clear()
    {
      visualHost.Clear();
    }

    public void SetVisibleAlerts(IEnumerable<ICardViewModel> visibleAlerts)
    {
      visualHost.SetVisibleAlerts(visibleAlerts);
    }

    public void SetFocusedCard(ICardViewModel focusedCard)
    {
      visualHost.SetFocusedCard(focusedCard);
    }
  }
}
