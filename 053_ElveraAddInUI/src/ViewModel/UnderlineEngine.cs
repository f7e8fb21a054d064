/*
 * Manages the underline overlay for a host window, creating UnderlinesWindow lazily from the
 * host's text area and scrollbar handles. Each call to Show builds a fresh Lazy, so every Show
 * opens a new window that is positioned and cleared before it appears. Hide and Dispose close the
 * current window. SetVisibleAlerts and SetFocusedCard forward to the window held by the current
 * Lazy, creating it on first access.
 */
using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.View;
using Elvera.Logging;

namespace Elvera.AddIn.UI.ViewModel
{
    public class UnderlineEngine : IUnderlineEngine, IDisposable
    {
        private readonly ILoggerEx log = global::Elvera.Logging.Logging.GetLogger<UnderlineEngine>();
        private Lazy<UnderlinesWindow> underlinesWindow;
        private readonly IOfficeWindow officeWindow;

        public UnderlineEngine(IOfficeWindow officeWindow)
        {
            using (log.DebugTraceMethod("UnderlineEngine.ctor"))
            {
                this.officeWindow = officeWindow;
                underlinesWindow = new Lazy<UnderlinesWindow>(() => new UnderlinesWindow(this.officeWindow.TextAreaHwnd, this.officeWindow.VScrollHwnd));
            }
        }

        public void Hide()
        {
            using (log.DebugTraceMethod("Hide underline engine"))
            {
                underlinesWindow.Value.Close();
            }
        }

        public void Show()
        {
            using (log.DebugTraceMethod("Show underline engine"))
            {
                // Failures while creating or showing the window are logged as warnings, not
                // rethrown.
                try
                {
                    // A new Lazy is needed because a WPF window cannot be shown again after it has
                    // been closed.
                    underlinesWindow = new Lazy<UnderlinesWindow>(() => new UnderlinesWindow(officeWindow.TextAreaHwnd, officeWindow.VScrollHwnd));
                    underlinesWindow.Value.EnsurePosition();
                    underlinesWindow.Value.Clear();
                    underlinesWindow.Value.Show();
                }
                catch (Exception ex)
                {
                    log.WarnException("Can't show underlinesWindow", ex);
                }
            }
        }

        public void SetVisibleAlerts(IEnumerable<ICardViewModel> visibleAlerts)
        {
            underlinesWindow.Value.SetVisibleAlerts(visibleAlerts);
        }

        public void Dispose()
        {
            using (log.DebugTraceMethod("Disposing underline engine"))
            {
                try
                {
                    // A failed close during disposal is logged as a warning, not rethrown.
                    underlinesWindow.Value.Close();
                }
                catch (Exception ex)
                {
                    log.WarnException("Can't close underlinesWindow", ex);
                }
            }
        }

        public void SetFocusedCard(ICardViewModel focusedCard)
        {
            underlinesWindow.Value.SetFocusedCard(focusedCard);
        }
    }
}
