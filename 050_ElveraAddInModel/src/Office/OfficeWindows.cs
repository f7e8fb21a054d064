/*
 * Gives two ways to reach a Word window. One is the wrapped window that the injected provider
 * fixed when it was built. The other is the native NetOffice window, looked up from the current
 * document.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Utils;
using Elvera.Batteries;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model.Office {
    public class OfficeWindows : IOfficeWindows {
        private readonly IDocumentProvider documentProvider;
        private readonly ICurrentWindowProvider currentWindowProvider;

        public OfficeWindows(IDocumentProvider documentProvider, ICurrentWindowProvider currentWindowProvider) {

            this.documentProvider = documentProvider.CheckIfNull(nameof(documentProvider));
            this.currentWindowProvider = currentWindowProvider.CheckIfNull(nameof(currentWindowProvider));
        }

        public IOfficeWindow GetCurrentWindow() {
            return this.currentWindowProvider.GetCurrentWindow();
        }

        public Window GetNativeActiveWindow() {
            // The document is fetched again on each call, so the result follows whichever document
            // the provider reports at that moment.
            return XUtilities.GetActiveWindow(this.documentProvider.GetCurrentDocument());
        }
    }
}
