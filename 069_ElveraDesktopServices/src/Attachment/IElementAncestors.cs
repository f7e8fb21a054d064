using System;

namespace Elvera.Desktop.Attachment.Focus
{
    /// <summary>
    /// The chain of elements above the focused one, up to its top-level window.
    /// </summary>
    public interface IElementAncestors
    {
        IntPtr WindowHandle { get; }
    }
}
