using System.Diagnostics.CodeAnalysis;
using Elvera.Desktop.WebView.Move.Utils;
using Elvera.Desktop.WebView.Move.Container.Webview;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The <code>IGOSAppletViewControllerDelegate</code> interface enables one-way communication
    /// from a <code>AppletViewController</code> instance to a component that owns it.
    /// </summary>
    public interface IGOSAppletViewControllerDelegate
    {
        /// <summary>
        /// Aware that the wrapped Applet loaded within <code>viewController</code> satisfied its
        /// <c>onLoad</c> method.
        /// </summary>
        /// <param name="viewController">The view controller managing the component.</param>
        void AppletViewControllerDidLoadApplet(GOSAppletViewController viewController);

        /// <summary>
        /// Forwards an applet's request to start dragging its window to the owner.
        /// </summary>
        void AppletViewControllerDidStartDrag(GOSAppletViewController viewController);
        /// <summary>
        /// The rectangle marks where the settings control was clicked, so the owner can anchor its
        /// menu there.
        /// </summary>
        void AppletViewControllerDidTriggerSettingsMenuFromRect(GOSAppletViewController viewController, GOSRect clickRect);
        /// <summary>
        /// The owner decides whether to close the applet.
        /// </summary>
        void AppletViewControllerDidRequestClose(GOSAppletViewController viewController);
    }
}
