/*
 * Holds the Office window given at construction and returns that same window on every call. A
 * missing window makes construction fail at once, so no instance exists without a window.
 */
using System;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Office;
using LanguageExt;

namespace Elvera.AddIn.Model.Office {
    public class CurrentWindowProvider : ICurrentWindowProvider {
        private readonly IOfficeWindow currentWindow;

        public CurrentWindowProvider(Option<IOfficeWindow> maybeWindow) {
            var initializationError = "Can't get the current Office window. " +
                                      "Make sure the provider is used inside a class which is initialized after a document is opened.";
            this.currentWindow = maybeWindow.IfNone(() => throw new InvalidOperationException(initializationError));
        }

        public IOfficeWindow GetCurrentWindow() {
            return this.currentWindow;
        }
    }
}
