/*
 * Creates and wires one applet's host, WebView container and view, and starts loading the applet
 * from the constructor. Host callbacks that the surrounding UI needs (settings menu, close and
 * drag) are raised again as this control's own events. Size and navigation notifications are
 * received but have no effect. Each render starts a ten-second timer that logs a warning unless
 * the host reports visual readiness first, and the ready signal stops and clears that timer.
 * Dispose removes the subscriptions and disposes the container.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Desktop.WebView.Move.Utils;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Container.Webview
{
    [SuppressMessage("ReSharper", "UnusedParameter.Global")]
    [SuppressMessage("ReSharper", "RedundantOverriddenMember")]
    [SuppressMessage("ReSharper", "NotAccessedField.Local")]
    [SuppressMessage("ReSharper", "InvertIf")]
    public class GOSAppletViewController : UserControl
    {
        public event EventHandler AppletViewControllerDidLoadApplet;
        public event EventHandler AppletViewControllerDidStartDrag;
        public event EventHandler<GOSRect> AppletViewControllerDidTriggerSettingsMenuFromRect;
        public event EventHandler AppletViewControllerDidRequestClose;

        private readonly IGOSLogger _logger;
        private readonly GOSWebViewAppletContainer _appletContainer;
        private readonly GOSAppletHost _appletHost;
        private GOSAppletView _appletView;
        /// <summary>
        /// Holds the pending visually-ready timer. A new timer is stored on each render, and the
        /// field is set to null once the applet reports ready.
        /// </summary>
        private readonly TimeoutTokens _timeoutTokens = new TimeoutTokens();

        private class TimeoutTokens
        {
            public Timer LifecycleVisuallyReady { get; set; }
        }

        /// <summary>
        /// Structured data attached to the "Applet message overdue" warning.
        /// </summary>
        private class TimeoutErrorExtra
        {
            public GOSAppletIdentifier Applet { get; set; }
            public string Action { get; set; }
            public TimeSpan Timeout { get; set; }
            public bool IsLoading { get; set; }
            public string ContentFilter { get; set; }
        }

        /// <summary>
        /// Client proxies come from the container, so callers can talk to the applet through this
        /// control.
        /// </summary>
        public IGOSMessageHandler MessageHandler => _appletContainer.MessageHandler;
        public IGOSApplet Applet => _appletContainer.Applet;
        public IGOSCheetah Cheetah => _appletContainer.Cheetah;
        public IGOSCapiSocketEvents CapiSocketEvents => _appletContainer.CapiSocketEvents;
        public IGOSEditSessionEvents EditSessionEvents => _appletContainer.EditSessionEvents;

        public GOSAppletViewController(IGOSEnvironment environment, IGOSWebViewFactory webViewFactory,
            GOSObjectBroker objectBroker, GOSAppletIdentifier appletIdentifier, Uri appletURL)
        {
            _logger = environment.MakeLogger("GOSAppletViewController");

            // The host is created first because the container registers it as the "host.lifecycle"
            // service. Its events are subscribed before LoadApplet, so none raised during loading
            // is missed.
            _appletHost = new GOSAppletHost(environment, appletIdentifier);
            _appletHost.GOSAppletHostAppletLoadedWithInitialSize += OnGOSAppletHostAppletLoadedWithInitialSize;
            _appletHost.GOSAppletHostRequestResizeFrame += OnGOSAppletHostRequestResizeFrame;
            _appletHost.GOSAppletHostTriggerSettingsMenuFromRect += OnGOSAppletHostTriggerSettingsMenuFromRect;
            _appletHost.GOSAppletHostRequestClose += OnGOSAppletHostRequestClose;
            _appletHost.GOSAppletHostStartDragMove += OnGOSAppletHostStartDragMove;
            _appletHost.GOSAppletHostVisuallyReady += OnGOSAppletHostVisuallyReady;

            _appletContainer = new GOSWebViewAppletContainer(environment, webViewFactory, objectBroker,
                _appletHost, appletIdentifier, appletURL);
            _appletContainer.AppletContainerDidStartNavigation += OnAppletContainerDidStartNavigation;
            _appletContainer.AppletContainerDidFinishNavigation += OnAppletContainerDidFinishNavigation;
            _appletContainer.AppletContainerDidFail += OnAppletContainerDidFail;

            // The view wraps the container's WebView, so it can only be created after the
            // container exists.
            _appletView = new GOSAppletView(_appletContainer.WebView);

            // Navigation starts only after every handler is attached, so a blocked first
            // navigation already reaches OnAppletContainerDidFail.
            _appletContainer.LoadApplet();
        }

        /// <summary>
        /// Removes the container subscriptions, disposes the container, then removes the host
        /// subscriptions, so neither object keeps references back to this control.
        /// </summary>
        public void Dispose()
        {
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

        public void OnGOSAppletHostAppletLoadedWithInitialSize(object component, GOSSize initialSize)
        {
        }

        public void OnGOSAppletHostRequestResizeFrame(object component, GOSSize size)
        {
        }

        public void OnGOSAppletHostTriggerSettingsMenuFromRect(object component, GOSRect clickRect)
        {
            // Raised again with this controller as sender, so subscribers never see the host
            // object.
            AppletViewControllerDidTriggerSettingsMenuFromRect?.Invoke(this, clickRect);
        }

        public void OnGOSAppletHostRequestClose(object component, EventArgs e)
        {
            AppletViewControllerDidRequestClose?.Invoke(this, EventArgs.Empty);
        }

        public void OnGOSAppletHostStartDragMove(object component, EventArgs e)
        {
            AppletViewControllerDidStartDrag?.Invoke(this, EventArgs.Empty);
        }

        public void OnGOSAppletHostVisuallyReady(object component, EventArgs e)
        {
            // The null-conditional covers a ready signal that arrives before any render has
            // started a timer.
            _timeoutTokens.LifecycleVisuallyReady?.Stop();
            _timeoutTokens.LifecycleVisuallyReady = null;
        }

        public void OnAppletContainerDidStartNavigation(object container, EventArgs e)
        {
        }

        public void OnAppletContainerDidFinishNavigation(object container, Exception error)
        {
        }

        public void OnAppletContainerDidFail(object container, Exception error)
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Replaces whatever content the template set with the applet view, so the WebView is
            // shown only after the template has been applied.
            Content = _appletView;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Each render starts a new timer and stores it in the single slot that the ready
            // signal stops.
            StartVisuallyReadyTimeoutTimer();
        }

        /// <summary>
        /// Returns the host of the WebView's current source only when the security manager accepts
        /// that URL as a content filter, otherwise null. The source is read through
        /// Dispatcher.Invoke because the timer's Elapsed handler runs on a thread-pool thread, not
        /// the UI thread.
        /// </summary>
        private string CurrentContentFilter()
        {
            var view = _appletContainer.WebView;
            var url = Dispatcher.Invoke(() => view.Source);

            if (url != null && _appletContainer.SecurityManager.IsSupportedContentFilterURL(url.AbsoluteUri))
            {
                return url.Host;
            }

            return null;
        }

        private void StartVisuallyReadyTimeoutTimer(double timeoutInterval = 10.0)
        {
            // timeoutInterval is in seconds, but Timer expects milliseconds, so the default 10.0
            // becomes 10000.
            _timeoutTokens.LifecycleVisuallyReady = new Timer(timeoutInterval * 1000);
            _timeoutTokens.LifecycleVisuallyReady.Elapsed += (sender, e) => { _logger.Warn("Applet message overdue",
                new TimeoutErrorExtra()
                {
                    Applet = _appletContainer.AppletIdentifier,
                    Action = "host.lifecycle.visuallyReady",
                    Timeout = TimeSpan.FromSeconds(timeoutInterval),
                    IsLoading = false,
                    ContentFilter = CurrentContentFilter()
                }); };
            // One shot only: the warning is logged at most once per timer rather than every
            // interval.
            _timeoutTokens.LifecycleVisuallyReady.AutoReset = false;
            _timeoutTokens.LifecycleVisuallyReady.Start();
        }
    }
}
