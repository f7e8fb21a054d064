/*
 * Owns the WebView that runs one applet and the messaging chain built on it: a bridge named "gos",
 * a message transport that consults the security manager, an RPC transport and a broker of its
 * own. Lifecycle calls from the applet reach the host through a service registered under
 * "host.lifecycle". The typed clients for calls into the applet all share one RPC message handler.
 * LoadApplet subscribes to navigation events before setting the source, each navigation is
 * screened by the security manager, and the outcomes are raised again as container events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.Move.Transport.Message;
using Elvera.Desktop.WebView.Move.Transport.RPC;
using Elvera.Desktop.WebView.Move.Utils;
using Elvera.Gos.Sdk;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using GOSAppletIdentifier = Elvera.Desktop.WebView.Move.Registry.GOSAppletIdentifier;

namespace Elvera.Desktop.WebView.Move.Container.Webview
{
    /// <summary>
    /// WebView based applet container
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class GOSWebViewAppletContainer : IDisposable
    {
        public event EventHandler AppletContainerDidStartNavigation;
        public event EventHandler<Exception> AppletContainerDidFinishNavigation;
        public event EventHandler<Exception> AppletContainerDidFail;

        public IGOSEnvironment Environment { get; }
        public IGOSLogger Logger { get; }
        public GOSObjectBroker ObjectBroker { get; }
        public GOSAppletHost AppletHost { get; }
        public GOSAppletIdentifier AppletIdentifier { get; }
        public Uri AppletURL { get; }
        public GOSWebViewSecurityManager SecurityManager { get; }
        public WebView2 WebView { get; }
        public WebViewMessagingBridge MessagingBridge { get; }
        public GOSWebViewMessageTransport MessageTransport { get; }
        public GOSRPCTransport RPCTransport { get; }

        public IGOSMessageHandler MessageHandler { get; }
        public IGOSApplet Applet { get; }
        public IGOSCheetah Cheetah { get; }
        public IGOSCapiSocketEvents CapiSocketEvents { get; }
        public IGOSEditSessionEvents EditSessionEvents { get; }

        public GOSWebViewAppletContainer(IGOSEnvironment environment, IGOSWebViewFactory webViewFactory,
            GOSObjectBroker objectBroker,
            GOSAppletHost appletHost, GOSAppletIdentifier appletIdentifier, Uri appletURL)
        {
            Environment = environment;
            Logger = environment.MakeLogger("GOSWebViewAppletContainer");

            AppletHost = appletHost;
            AppletIdentifier = appletIdentifier;
            AppletURL = appletURL;
            // The same security manager screens navigations here and is passed to the message
            // transport below.
            SecurityManager = new GOSWebViewSecurityManager(environment, appletIdentifier, appletURL);

            WebView = webViewFactory.MakeWebView();

            MessagingBridge = WebView.AddMessagingBridge("gos");
            MessageTransport = new GOSWebViewMessageTransport(environment, MessagingBridge, SecurityManager);
            RPCTransport = new GOSRPCTransport(environment, MessageTransport);
            // This container's broker is layered over its own RPC transport and receives the
            // context's broker as its second argument.
            ObjectBroker = new GOSObjectBroker(RPCTransport, objectBroker);

            // Applet requests addressed to "host.lifecycle" reach the GOSAppletHost through this
            // service.
            ObjectBroker.RegisterHandlerForTarget("host.lifecycle", new GOSHostService(appletHost));

            MessageHandler = new GOSRPCMessageHandler(RPCTransport);
            Applet = new GOSAppletClient(MessageHandler);
            Cheetah = new GOSCheetahClient(MessageHandler);
            CapiSocketEvents = new GOSCapiSocketEventsClient(MessageHandler);
            EditSessionEvents = new GOSEditSessionEventsClient(MessageHandler);
        }

        /// <summary>
        /// Navigates the web view to the applet. Each navigation is checked by the security manager:
        /// a blocked one is cancelled and reported as a failure.
        /// </summary>
        public void LoadApplet(TimeSpan contentLoadTimeout = default(TimeSpan))
        {
            // Handlers are attached before Source is set because setting Source starts navigation,
            // and the first NavigationStarting would otherwise go unchecked.
            WebView.NavigationStarting += OnNavigationStarting;
            WebView.NavigationCompleted += OnNavigationCompleted;
            WebView.Source = AppletURL;
        }

        private void OnNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            var attempt = SecurityManager.CanNavigate(e.Uri);
            if (!attempt.CanNavigate)
            {
                // Cancelling stops the WebView from loading the blocked URI. The failure event
                // carries only the attempt's debug message.
                e.Cancel = true;
                AppletContainerDidFail?.Invoke(this, new Exception(attempt.ErrorInfo.DebugMessage));
                return;
            }

            AppletContainerDidStartNavigation?.Invoke(this, EventArgs.Empty);
        }

        private void OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A null exception means success. Otherwise the message names the status, for example
            // "Navigation failed: ConnectionAborted".
            AppletContainerDidFinishNavigation?.Invoke(this,
                e.IsSuccess ? null : new Exception("Navigation failed: " + e.WebErrorStatus));
        }

        /// <summary>
        /// Unsubscribes the navigation handlers and disposes the bridge and the transport; the
        /// WebView itself is not disposed here.
        /// </summary>
        public void Dispose()
        {
            WebView.NavigationStarting -= OnNavigationStarting;
            WebView.NavigationCompleted -= OnNavigationCompleted;
            MessagingBridge?.Dispose();
            MessageTransport?.Dispose();
        }
    }
}
