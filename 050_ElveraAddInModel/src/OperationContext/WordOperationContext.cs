/*
 * Wraps a caller's action in Word settings that must be undone afterwards. One setting groups the
 * action's edits under a single named undo entry, and the other turns off screen redrawing while
 * the action runs. Both restore state in a finally block, so the restore also happens when the
 * action throws.
 */
using System;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.OperationContext;
using Elvera.AddIn.Interfaces.Office;
using Elvera.Batteries;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model.OperationContext {
    public class WordOperationContext : IWordOperationContext {
        private readonly IOfficeApplicationInfo officeApplicationInfo;
        private readonly Application app;

        public WordOperationContext(IAddInApplication application, IDocumentProvider documentProvider) {
            application.ArgumentNotNull(nameof(application));
            documentProvider.ArgumentNotNull(nameof(documentProvider));

            this.officeApplicationInfo = application.HostApplication;
            // The Word application is taken from the document that is current at construction and
            // is kept for the object's whole life.
            this.app = documentProvider.GetCurrentDocument().Application as Application;
        }

        public T RunWithCustomRecord<T>(string name, Func<T> action) {
            // Custom undo records are used only on Office 2010 or later. The flag is read once and
            // guards both the start call and the end call.
            var start = this.officeApplicationInfo.IsOffice2010OrLater;
            try {
                if (start) {
                    this.app.UndoRecord.StartCustomRecord("Elvera: " + name);
                }
                return action();
            }
            finally {
                if (start) {
                    this.app.UndoRecord.EndCustomRecord();
                }
            }
        }

        public T RunWithDisabledScreenUpdating<T>(Func<T> action) {
            try {
                this.app.ScreenUpdating = false;
                return action();
            }
            finally {
                this.app.ScreenUpdating = true;
            }
        }
    }
}
