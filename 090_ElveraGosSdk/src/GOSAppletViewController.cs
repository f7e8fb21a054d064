/*
 * Owns one web-view applet: the constructor creates a dedicated GOSAppletHost, subscribes to its
 * events, builds a GOSWebViewAppletContainer around it and starts loading. Host events for the
 * settings menu, close requests and drag starts are raised again as this controller's own events,
 * with the controller as sender. The client interfaces are exposed by reading through to the
 * container. Dispose removes every subscription the constructor added, on both the container and
 * the host.
 */
using System;
using System.Text.Json;
using System.Timers;
using LanguageExt;
using static LanguageExt.Prelude;


namespace Elvera.Gos.Sdk
{
    public class GOSAppletViewController : IDisposable
    {
        private readonly IGOSEnvironment _environment;
        private readonly IGOSLogger _logger;
        private readonly GOSWebViewAppletContainer _appletContainer;
        private readonly GOSAppletHost _appletHost;
     
        public event EventHandler? AppletViewControllerDidLoadApplet;
        public event EventHandler? AppletViewControllerDidStartDrag;
        public event EventHandler<GOSRect>? AppletViewControllerDidTriggerSettingsMenuFromRect;
        public event EventHandler? AppletViewControllerDidRequestClose;
        public IGOSMessageHandler MessageHandler => _appletContainer.MessageHandler;
        public IGOSApplet Applet => _appletContainer.Applet;
        public IGOSCheetah Cheetah => _appletContainer.Cheetah;
        public IGOSCapiSocketEvents CapiSocketEvents => _appletContainer.CapiSocketEvents;
        public IGOSEditSessionEvents EditSessionEvents => _appletContainer.EditSessionEvents;

        /// <summary>
        /// Holds the pending visually-ready timer; it is set when that timer starts and cleared
        /// when the host reports visual readiness.
        /// </summary>
        private readonly TimeoutTokens _timeoutTokens = new TimeoutTokens();

        private class TimeoutTokens
        {
            public Timer? LifecycleVisuallyReady {get;set;}
        }
        
        /// <summary>
        /// Structured payload for the overdue-message error log: which applet, which action, how
        /// long it was allowed, and the content filter host if there is one.
        /// </summary>
        private class TimeoutErrorExtra
        {
            public GOSAppletIdentifier Applet { get; set; }
            public string Action { get; set; }
            public TimeSpan Timeout { get; set; }
            public bool IsLoading { get; set; }
            public string ContentFilter { get; set; }
        }

        public GOSAppletViewController(
            IGOSEnvironment environment,
            IGOSWebViewFactory webViewFactory,
            GOSObjectBroker objectBroker,
            GOSAppletIdentifier appletIdentifier,
            Uri appletURL)
        {
            _environment = environment;
            _logger = environment.MakeLogger(nameof(GOSAppletViewController));

            // Create a new applet host every time we make a view controller – they have a 1:1 relationship
            _appletHost = new GOSAppletHost(environment, appletIdentifier);

            // Host subscriptions are made before the container exists and before LoadApplet, so no
            // host event raised during loading is missed.
            _appletHost.GOSAppletHostAppletLoadedWithInitialSize += OnGOSAppletHostAppletLoadedWithInitialSize;
            _appletHost.GOSAppletHostRequestResizeFrame += OnGOSAppletHostRequestResizeFrame;
            _appletHost.GOSAppletHostTriggerSettingsMenuFromRect += OnGOSAppletHostTriggerSettingsMenuFromRect;
            _appletHost.GOSAppletHostRequestClose += OnGOSAppletHostRequestClose;
            _appletHost.GOSAppletHostStartDragMove += OnGOSAppletHostStartDragMove;
            _appletHost.GOSAppletHostVisuallyReady += OnGOSAppletHostVisuallyReady;
            
            _appletContainer = new GOSWebViewAppletContainer(environment, webViewFactory, objectBroker, _appletHost, appletIdentifier, appletURL);
            _appletContainer.AppletContainerDidStartNavigation += OnAppletContainerDidStartNavigation;
            _appletContainer.AppletContainerDidFinishNavigation += OnAppletContainerDidFinishNavigation;
            _appletContainer.AppletContainerDidFail += OnAppletContainerDidFail;
            _appletContainer.LoadApplet();
        }
        
        
        public void Dispose()
        {
            // The handlers reference this controller, so detaching them keeps the container and
            // host from holding it reachable or sending events to it after disposal.
            _appletContainer.AppletContainerDidStartNavigation -= OnAppletContainerDidStartNavigation;
            _appletContainer.AppletContainerDidFinishNavigation -= OnAppletContainerDidFinishNavigation;
            _appletContainer.AppletContainerDidFail -= OnAppletContainerDidFail;
            
            _appletContainer?.Dispose();

            _appletHost.GOSAppletHostAppletLoadedWithInitialSize -= OnGOSAppletHostAppletLoadedWithInitialSize;
            _appletHost.GOSAppletHostRequestResizeFrame -= OnGOSAppletHostRequestResizeFrame;
            _appletHost.GOSAppletHostTriggerSettingsMenuFromRect -= OnGOSAppletHostTriggerSettingsMenuFromRect;
            _appletHost.GOSAppletHostRequestClose -= OnGOSAppletHostRequestClose;
            _appletHost.GOSAppletHostStartDragMove -= OnGOSAppletHostStartDragMove;
            _appletHost.GOSAppletHostVisuallyReady -= OnGOSAppletHostVisuallyReady;
            GC.SuppressFinalize(this);
        }

        private string? CurrentContentFilter()
        {
            // The host is reported only when the current source is a supported content filter URL;
            // otherwise null.
            // Called from the timer's pool thread; the web view's source is read on its UI thread.
            var url = _appletContainer.WebView.Dispatcher.Invoke(() => _appletContainer.WebView.Source);
            // For example, when the web view shows a page whose absolute URI the security manager
            // accepts as a content filter URL, only that page's host name is returned; a null
            // source or any other URL gives null.
            if (url != null && 
                _appletContainer.SecurityManager.IsSupportedContentFilterURL(url.AbsoluteUri))
            {
                return url.Host;
            }
            return null;
        }

        /// <summary>
        /// The interval is in seconds and is multiplied by 1000 because System.Timers.Timer takes
        /// milliseconds; the default of 10 gives a 10000 ms timer.
        /// </summary>
        private void StartVisuallyReadyTimeoutTimer(double timeoutInterval = 10)
        {
            _timeoutTokens.LifecycleVisuallyReady = new Timer(timeoutInterval * 1000);
            // The handler only writes an error log; it neither reloads nor closes the applet.
            _timeoutTokens.LifecycleVisuallyReady.Elapsed += (sender, e) =>
            {
                _logger.Error("Applet message overdue", new TimeoutErrorExtra()
                {
                    Applet = _appletContainer.AppletIdentifier,
                    Action = "host.lifecycle.visuallyReady",
                    Timeout = TimeSpan.FromSeconds(timeoutInterval),
                    IsLoading = false,
                    ContentFilter = CurrentContentFilter()
                });
            };
            // With AutoReset false the timer fires once, so an overdue applet produces a single
            // error log instead of one every interval.
            _timeoutTokens.LifecycleVisuallyReady.AutoReset = false;
            _timeoutTokens.LifecycleVisuallyReady.Start();
        }
     


        public void OnGOSAppletHostAppletLoadedWithInitialSize(object? component, GOSSize initialSize)
        {
        }

        public void OnGOSAppletHostRequestResizeFrame(object? component, GOSSize size)
        {
        }

        /// <summary>
        /// Raised again with this controller as sender, passing the host's rectangle through
        /// unchanged.
        /// </summary>
        public void OnGOSAppletHostTriggerSettingsMenuFromRect(object? component, GOSRect clickRect)
        {
            AppletViewControllerDidTriggerSettingsMenuFromRect?.Invoke(this, clickRect);
        }

        public void OnGOSAppletHostRequestClose(object? component, EventArgs e)
        {
            AppletViewControllerDidRequestClose?.Invoke(this, EventArgs.Empty);
        }

        public void OnGOSAppletHostStartDragMove(object? component, EventArgs e)
        {
            AppletViewControllerDidStartDrag?.Invoke(this, EventArgs.Empty);
        }

        public void OnGOSAppletHostVisuallyReady(object? component, EventArgs e)
        {
            _timeoutTokens.LifecycleVisuallyReady = null;
        }

        public void OnAppletContainerDidStartNavigation(object? container, EventArgs e)
        {
        }
        
        public void OnAppletContainerDidFinishNavigation(object? container, Exception? error)
        {
        }
        
        public void OnAppletContainerDidFail(object? container, Exception? error)
        {
        }
    }
}
