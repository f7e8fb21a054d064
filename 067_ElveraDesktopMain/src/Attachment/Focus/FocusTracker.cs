using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Automation.UIAutomation.Extensions;
using LanguageExt;
using UIAutomationClient;

namespace Elvera.Desktop.Attachment.Focus
{
    /// <summary>
    /// Follows the keyboard focus over UI Automation and tells when a text field of another
    /// application gains it (Some) or when the focus leaves text fields (None). Events come on the
    /// automation worker thread.
    /// </summary>
    public sealed class FocusTracker : IDisposable
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<FocusTracker>();
        private readonly IAutomationContext _automationContext;
        private readonly int _ownProcessId;
        private IDisposable _subscription;
        private Option<FocusedElement> _current;

        public FocusTracker(IAutomationContext automationContext, int ownProcessId = -1)
        {
            _automationContext = automationContext;
            _ownProcessId = ownProcessId;
        }

        public event Event<Option<FocusedElement>> FocusedElementChanged;

        public Option<FocusedElement> Current => _current;

        public void Start()
        {
            _subscription = _automationContext.Client.AddFocusChangedEventHandler(
                _automationContext.Client.CreateCacheRequest(), _automationContext.WorkerThread, OnFocusChanged);
        }

        public void Dispose()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        private void OnFocusChanged(IUIAutomationElement element)
        {
            try
            {
                var focused = IsTextField(element) && element.CurrentProcessId != _ownProcessId
                    ? Prelude.Some(new FocusedElement(element, ReadInfo(element), FindWindow(element)))
                    : Option<FocusedElement>.None;
                // Moving between non-text elements changes nothing.
                if (focused.IsNone && _current.IsNone)
                {
                    return;
                }

                _current = focused;
                FocusedElementChanged?.Invoke(focused);
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Failed to read the focused element");
            }
        }

        private static bool IsTextField(IUIAutomationElement element) =>
            (element.CurrentControlType == UIA_ControlTypeIds.UIA_EditControlTypeId ||
             element.CurrentControlType == UIA_ControlTypeIds.UIA_DocumentControlTypeId) &&
            (element.GetCurrentPattern<IUIAutomationValuePattern>() != null ||
             element.GetCurrentPattern<IUIAutomationTextPattern>() != null);

        private IElementInfo ReadInfo(IUIAutomationElement element)
        {
            var path = Ancestors(element).Select(e => new AutomationPathItem(e.CurrentClassName, e.CurrentName)).ToList();
            var (name, description, version) = ReadProcess(element.CurrentProcessId);
            return new ElementInfo(name, description, version, element.CurrentName, path);
        }

        private static (string Name, string Description, Version Version) ReadProcess(int processId)
        {
            try
            {
                using var process = Process.GetProcessById(processId);
                var file = process.MainModule?.FileVersionInfo;
                Version.TryParse(file?.FileVersion ?? "", out var version);
                return ((process.ProcessName + ".exe").ToLowerInvariant(), file?.FileDescription, version);
            }
            catch (Exception)
            {
                return ("unknown.exe", null, null);
            }
        }

        private IntPtr FindWindow(IUIAutomationElement element)
        {
            // The top-level window is the last ancestor before the desktop.
            var handle = IntPtr.Zero;
            foreach (var ancestor in Ancestors(element))
            {
                if (ancestor.CurrentNativeWindowHandle != IntPtr.Zero)
                {
                    handle = ancestor.CurrentNativeWindowHandle;
                }
            }

            return handle;
        }

        private IEnumerable<IUIAutomationElement> Ancestors(IUIAutomationElement element)
        {
            // The desktop, the last parent, is left out.
            var walker = _automationContext.Client.RawViewWalker;
            for (var current = element; current != null;)
            {
                var parent = walker.GetParentElement(current);
                if (parent == null)
                {
                    yield break;
                }

                yield return current;
                current = parent;
            }
        }
    }
}
