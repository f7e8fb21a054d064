using System;

namespace Elvera.Desktop.Attachment.Focus
{
    /// <summary>
    /// The element the app is attached to: what it is and the top-level window that holds it.
    /// </summary>
    public interface IElementFocusInfo
    {
        IElementInfo Info { get; }

        IntPtr ElementWindow { get; }
    }
}
