using System;
using UIAutomationClient;

namespace Elvera.Desktop.Attachment.Focus
{
    /// <summary>
    /// A text field of another application that has the keyboard focus.
    /// </summary>
    public sealed class FocusedElement : IElementFocusInfo
    {
        public FocusedElement(IUIAutomationElement element, IElementInfo info, IntPtr elementWindow)
        {
            Element = element;
            Info = info;
            ElementWindow = elementWindow;
        }

        public IUIAutomationElement Element { get; }

        public IElementInfo Info { get; }

        public IntPtr ElementWindow { get; }
    }
}
