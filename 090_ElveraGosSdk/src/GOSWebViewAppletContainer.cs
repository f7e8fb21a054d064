/*
 * Builds everything one web-view applet needs and wires it in order: a security manager for the
 * applet's URL, a web view from the factory, a messaging bridge named gos on that view, a message
 * transport over the bridge that uses the security manager, an RPC transport on top of it, and a
 * child object broker whose parent is the shared broker. Lifecycle calls from the applet reach the
 * host through the host.lifecycle target. Calls into the applet go through an RPC message handler
 * and the typed clients built on it.
 */
using System;
using System.ComponentModel.Design;
using System.Security.AccessControl;
using EnumParser;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Gos.Sdk
{
    public class GOSWebViewAppletContainer : IDisposable
    {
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

        
        public event EventHandler? AppletContainerDidStartNavigation;
        public event EventHandler<Exception?>? AppletContainerDidFinishNavigation;
        public event EventHandler<Exception?> AppletContainerDidFail;

        public GOSWebViewAppletContainer(
            IGOSEnvironment environment,
            IGOSWebViewFactory webViewFactory,
            GOSObjectBroker objectBroker,
            GOSAppletHost appletHost,
            GOSAppletIdentifier appletIdentifier,
            Uri appletURL)
        {
            Environment = environment;
            Logger = environment.MakeLogger(nameof(GOSWebViewAppletContainer));
            AppletHost = appletHost;
            AppletIdentifier = appletIdentifier;
            AppletURL = appletURL;
            SecurityManager = new GOSWebViewSecurityManager(environment, appletIdentifier, appletURL);
            WebView = webViewFactory.MakeWebView();
            MessagingBridge = WebView.AddMessagingBridge("gos");
            MessageTransport = new GOSWebViewMessageTransport(environment, MessagingBridge, SecurityManager);
            RPCTransport = new GOSRPCTransport(environment, MessageTransport);
            // A child broker keeps this applet's registrations, such as host.lifecycle, private to
            // it, while targets it does not register are still resolved through the shared parent.
            ObjectBroker = new GOSObjectBroker(RPCTransport, parent: objectBroker);
            
            // Actions such as host.lifecycle.visuallyReady reach this handler because the broker
            // drops the last segment of the action name to find the target.
            ObjectBroker.RegisterHandlerForTarget("host.lifecycle", new GOSHostService(appletHost));
            
            MessageHandler = new GOSRPCMessageHandler(RPCTransport);
            Applet = new GOSAppletClient(MessageHandler);
            Cheetah = new GOSCheetahClient(MessageHandler);
            CapiSocketEvents = new GOSCapiSocketEventsClient(MessageHandler);
            EditSessionEvents = new GOSEditSessionEventsClient(MessageHandler);
        }

        public void LoadApplet(TimeSpan contentLoadTimeout = default(TimeSpan))
        {
        }



        public void Dispose()
        {
            // The bridge is released before the transport that was built on it.
            MessagingBridge?.Dispose();
            MessageTransport?.Dispose();
        }
    }
}
