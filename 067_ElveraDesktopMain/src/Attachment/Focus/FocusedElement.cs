using System;
using Elvera.Domain.Application.Attachment;
using LanguageExt;
using UIAutomationClient;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Attachment.Focus
{
    /// <summary>
    /// A text field of another application that has the keyboard focus.
    /// </summary>
    public sealed class FocusedElement : IElementFocusInfo, IEditingContext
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

        public string ApplicationName => Info.ExecutableName;

        public Option<string> Domain => Optional(Info.Domain);

        public Option<Uri> Url => Uri.TryCreate(Info.Url ?? "", UriKind.Absolute, out var url) ? Some(url) : None;

        public string ElementUniqueId => string.Join(".", Element.GetRuntimeId() ?? new int[0]);

        public Option<string> DocumentId => None;

        public bool IsDemoDocument => false;
    }
}
