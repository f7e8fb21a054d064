/*
 * Creates and caches IOfficeWindow wrappers for Word document windows and for Outlook mail
 * editors, which are either pop-up inspectors or inline replies in the explorer. Two entry points
 * lead in: the ribbon path unwraps the control context's raw COM object, and the document path
 * starts from a Word Document. Both first look in a cache keyed by the Word Document behind the
 * window and reuse a wrapper found there. This lets open/close and start/end tracking stay on one
 * instance per document. Wrappers leave the cache and are disposed through
 * ShutdownWindowForDocument, or all together when the factory is disposed.
 */
namespace Elvera.AddIn.Connect.OfficeWindow
{
  using NetOffice;
  using NetOffice.OutlookApi;
  using NetOffice.OutlookApi.Enums;
  using NetOffice.WordApi;
  using System;
  using System.Reactive.Concurrency;
  using Batteries;
  using Interfaces;
  using Interfaces.Office;
  using Elvera.Logging;
  using LanguageExt;
  using static LanguageExt.Prelude;

  public class OfficeWindowFactory : IOfficeWindowFactory, IDisposable
  {
    private readonly IOfficeApplicationInfo hostApplication;
    private readonly IDocumentEventsHandler documentEventsHandler;
    private readonly IScheduler dispatcherScheduler;
    private readonly IDesktopDPIProvider desktopDpiProvider;
    private readonly ILoggerEx log = Logging.GetLogger<OfficeWindowFactory>();
    /// <summary>
    /// Owns every wrapper it holds: entries are disposed when they are removed here or when the
    /// factory is disposed.
    /// </summary>
    private readonly ComObjectDictionary<IOfficeWindow> documentWindows = new ComObjectDictionary<IOfficeWindow>();

    public OfficeWindowFactory(IScheduler dispatcherScheduler, IHostApplicationEvents hostApplicationEvents, IDesktopDPIProvider desktopDpiProvider, IDocumentEventsHandler documentEventsHandler)
    {
      this.dispatcherScheduler = dispatcherScheduler.CheckIfNull(nameof(dispatcherScheduler));
      this.desktopDpiProvider = desktopDpiProvider.CheckIfNull(nameof(desktopDpiProvider));
      this.documentEventsHandler = documentEventsHandler.CheckIfNull(nameof(documentEventsHandler));

      hostApplicationEvents.ArgumentNotNull(nameof(hostApplicationEvents));
      // The host application is read once here and used for every later call.
      this.hostApplication = hostApplicationEvents.Host.Value;
    }

    /// <summary>
    /// Restricted work with COM instances for Ribbon. Must be in the ribbon working context
    /// </summary>
    public Try<IOfficeWindow> GetOfficeWindowForRibbon(IControlContext controlContext)
    {
      controlContext.ArgumentNotNull(nameof(controlContext));
      // Only Word takes the Word path; every other host type is handled as Outlook on the ribbon
      // path.
      if (this.hostApplication.ApplicationType != OfficeApplicationType.Word)
      {
        return Try(() => this.GetOutlookInspector(controlContext.Origin));
      }

      return Try(() => this.GetWindowForWord(controlContext.Origin));
    }

    public Try<IOfficeWindow> GetOfficeWindowForDocument(Document document)
    {
      document.ArgumentNotNull(nameof(document));
      this.log.Debug("Returning office window for document.");
      if (this.documentWindows.TryGetValue(document, out var res))
      {
        // it's important for tracking start/end and open/close events.
        return Try(res);
      }

      if (this.hostApplication.ApplicationType == OfficeApplicationType.Word)
      {
        this.log.Debug("Creating new office window for document for Word.");
        // Reading ActiveWindow is guarded by Utils.TryOption, and the Map lambda builds and caches
        // a wrapper only from a window that is returned.
        return Utils
          .TryOption(() => document.ActiveWindow)
          .Map(activeWindow =>
          {
            var window = new Window(activeWindow) { ParentObject = activeWindow };

            var windowForDocument = this.CreateWordWindow(window);
            this.log.Debug($"Office window for Word document created. Windows count = {this.documentWindows.Count}");
            return windowForDocument;
          });
      }
      else if (this.hostApplication.ApplicationType == OfficeApplicationType.Outlook)
      {
        // ActiveInspector is called outside the Try, so an exception here is thrown from this
        // method rather than returned as a failed Try.
        var activeInspector = this.hostApplication.AsOutlookApplication.ActiveInspector();
        return Try(() => this.GetOutlookInspector(activeInspector));
      }

      // Any host that is neither Word nor Outlook yields a failed Try instead of an exception.
      return Try<IOfficeWindow>(new InvalidOperationException("Unhandled application type " + this.hostApplication.ApplicationType));
    }

    // Main cleanup method
    public void ShutdownWindowForDocument(Document document)
    {
      try
      {
        if (this.documentWindows.TryGetValue(document, out var documentWindow))
        {
          this.log.Debug($"Try to remove document window from cache. Document windows count = {this.documentWindows.Count}");
          // The entry is removed before Dispose, so the cache no longer holds it even if Dispose
          // throws; any exception is only logged.
          this.documentWindows.Remove(document);

          documentWindow.Dispose();
          this.log.Debug($"Document window removed from cache. Document windows count = {this.documentWindows.Count}");
        }
      }
      catch (Exception e)
      {
        this.log.WarnException($"Failed to remove document window from cache. Document windows count = {this.documentWindows.Count}", e);
      }
    }

    private void CleunupUnusableDocumentWindows()
    {
      // A key counts as unusable when it is not a Document or when IsUsable(safe: true) returns
      // false. The matching entries are returned by RemoveAll and disposed below.
      bool DocumentIsNotUsable(COMObject document) =>
        !(document is Document doc) || !doc.IsUsable(safe: true);

      try
      {
        this.log.Debug($"Try to cleanup cache from unusable document windows.");
        var removedItems = this.documentWindows.RemoveAll(DocumentIsNotUsable);

        foreach (var removedItem in removedItems)
        {
          removedItem.Value?.Dispose();
        }
      }
      catch (Exception e)
      {
        this.log.WarnException($"Failed to cleanup cache from unusable document windows. Document windows count = {this.documentWindows.Count}", e);
      }
    }

    public void Dispose()
    {
      this.log.Debug("Dispose");
      foreach (var window in this.documentWindows.Values)
      {
        window?.Dispose();
      }

      // The cache is cleared only after each wrapper has been disposed.
      this.documentWindows.Clear();
    }

    private IOfficeWindow CreateWordWindow(Window activeWindow)
    {
      // The third constructor argument is true only when the host is older than Office 2013.
      var window = new WordWindow(activeWindow, this.desktopDpiProvider.DesktopDPI, !hostApplication.IsOffice2013OrLater, this.dispatcherScheduler);
      // The indexer stores the wrapper under its own Document, the same key later TryGetValue
      // lookups use, and replaces any entry already held for that document.
      this.documentWindows[window.Document] = window;
      return window;
    }

    private IOfficeWindow CreateOutlookWindow(_Explorer activeExplorer)
    {
      var window = new OutlookInlineResponseInspector(activeExplorer, this.desktopDpiProvider.DesktopDPI, this.documentEventsHandler, this.dispatcherScheduler);
      this.documentWindows[window.Document] = window;
      // Outlook wrappers report the document open to the events handler when created;
      // CreateWordWindow does not.
      this.documentEventsHandler.WordDocumentOpen(window.Document);
      return window;
    }

    private IOfficeWindow CreateOutlookWindow(_Inspector inspector)
    {
      var window = new OutlookInspector(inspector, this.desktopDpiProvider.DesktopDPI, this.documentEventsHandler, this.dispatcherScheduler);
      var document = window.Document;
      this.documentWindows[document] = window;
      this.documentEventsHandler.WordDocumentOpen(document);
      return window;
    }

    private IOfficeWindow GetWindowForWord(object controlContext)
    {
      // Wraps the ribbon's raw COM object as a Word Window that has no parent object.
      var activeWindow = new Window(null, controlContext);
      Document document;
      try
      {
        document = activeWindow.Document;
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        // The COM error code is logged in hex and the exception is rethrown, so the caller's Try
        // returns it as a failure.
        this.log.ErrorException($"Failed to get Document: 0x{e.ErrorCode:X} ", e);
        throw;
      }

      if (document == null)
      {
        // A window without a document gives a successful Try that holds null.
        return null;
      }

      if (this.documentWindows.TryGetValue(document, out var window))
      {
        // it's important for tracking start/end and open/close events.
        return window;
      }

      this.log.Debug("Creating new office window for ribbon for Word.");
      var windowForRibbon = this.CreateWordWindow(activeWindow);
      this.log.Debug($"Office window for ribbon for Word document created. Windows count = {this.documentWindows.Count}");
      return windowForRibbon;
    }

    private IOfficeWindow GetOutlookInspector(object controlContext)
    {
      this.log.Debug("Returning office window for ribbon.");
      // The ribbon origin is wrapped as an _Inspector only so that its Class property can be
      // checked; it may actually be an explorer.
      var inspector = new _Inspector(null, controlContext);
      return this.GetOutlookInspector(inspector);
    }

    private IOfficeWindow GetOutlookInspector(_Inspector inspector)
    {
      // An explorer means the mail is being edited inline in the reading pane, so the editor comes
      // from the active explorer rather than from the context object.
      if (inspector.Class == OlObjectClass.olExplorer)
      {
        var activeExplorer = this.hostApplication.AsOutlookApplication.ActiveExplorer();
        if (activeExplorer.ActiveInlineResponse != null)
        {
          // OpenInline Response
          var editorWord = Try(() => activeExplorer.ActiveInlineResponseWordEditor as Document)
            .IfFail(ex =>
            {
              this.log.Debug($"Get ActiveInlineResponseWordEditor fails. error = {ex.Message}");
              this.log.Debug("Retry after Display() call.");
              activeExplorer.Display();
              // Retry, without while loop
              return activeExplorer.ActiveInlineResponseWordEditor as Document;
            });
          if (editorWord != null)
          {
            if (this.documentWindows.TryGetValue(editorWord, out var window))
            {
              return window;
            }
            this.log.Debug("Creating new office window for Inline Response.");
            var windowForInlinePopup = this.CreateOutlookWindow(activeExplorer);
            this.log.Debug($"Office window for Inline Response created. Windows count = {this.documentWindows.Count}");
            return windowForInlinePopup;
          }
        }
        else
        {
          // No active inline response is only logged, and the method then returns null.
          this.log.Error("Failed to get Outlook inline response inspector");
        }
      }
      else if (inspector.Class == OlObjectClass.olInspector)
      {
        // Same one-retry-after-Display pattern as the inline case, this time reading the pop-up
        // inspector's WordEditor.
        var editorWord = Try(() => inspector.WordEditor as Document)
        .IfFail(ex =>
        {
          this.log.Debug($"Get WordEditor fails. error = {ex.Message}");
          this.log.Debug("Retry after Display() call.");
          inspector.Display();
          // Retry, without while loop
          return inspector.WordEditor as Document;
        });

        if (editorWord != null)
        {
          if (this.documentWindows.TryGetValue(editorWord, out var window))
          {
            return window;
          }
          this.log.Debug("Creating new office window for Email Popup.");
          var windowForPopup = this.CreateOutlookWindow(inspector);
          this.log.Debug($"Office window for Email Popup created. Windows count = {this.documentWindows.Count}");
          return windowForPopup;
        }
      }
      // Null is returned for any other object class, for a missing editor document, and when no
      // inline response is open.
      return null;
    }
  }
}
