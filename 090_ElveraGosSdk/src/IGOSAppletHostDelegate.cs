using System.Diagnostics.CodeAnalysis;
using Elvera.Desktop.WebView.Move.Utils;
using Elvera.Desktop.WebView.Move.Container;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The <code>IGOSAppletHostDelegate</code> interface enables one-way communication from a
    /// <code>IGOSHost</code> component to a component that hosts it.
    /// </summary>
    public interface IGOSAppletHostDelegate
    {
        /// <summary>
        /// Indicates the initial desired size of a host component.
        /// </summary>
        /// <param name="component">A host component.</param>
        /// <param name="size">The desired initial size of the applet.</param>
        void GOSAppletHostAppletLoadedWithInitialSize(IGOSHost component, GOSSize size);

        /// <summary>
        /// Indicates that a host component should be resized.
        /// </summary>
        /// <param name="component">A host component.</param>
        /// <param name="size">The desired size of the applet.</param>
        void GOSAppletHostRequestResizeFrame(IGOSHost component, GOSSize size);

        /// <summary>
        /// The click rectangle lets the host place the settings menu next to the control that was
        /// clicked.
        /// </summary>
        void GOSAppletHostTriggerSettingsMenuFromRect(IGOSHost component, GOSRect clickRect);
        /// <summary>
        /// Asks the hosting component to close the applet; the host decides whether and when it
        /// closes.
        /// </summary>
        void GOSAppletHostRequestClose(IGOSHost component);
        /// <summary>
        /// Asks the host to begin moving its window with the pointer, as a drag on the applet's
        /// frame.
        /// </summary>
        void GOSAppletHostStartDragMove(IGOSHost component);
        /// <summary>
        /// Sent when the applet has rendered enough to be shown, which may come after it has
        /// loaded.
        /// </summary>
        void GOSAppletHostVisuallyReady(IGOSHost component);
    }
}
