/*
 * The Connect class routes callbacks from the Office host, Word or Outlook, into the add-in.
 * Ribbon callbacks go to the matching handlers on xmlRibbon.Value. Word and Outlook events are
 * subscribed in ConnectToWordInstance or ConnectToOutlookInstance and republished as OnNext calls
 * on hostApplicationEvents subjects; each handler first checks IgnoreIfDisabled, and most route
 * failures to TryAndHaltOnError or Halt. The IDTExtensibility2 lifecycle runs in this order:
 * OnConnection records the host arguments and starts initialization, GetCustomUI waits for logging
 * and ribbon configuration and then returns XML, OnStartupComplete finalizes once the host and
 * main initialization tasks finish, and OnBeginShutdown and OnDisconnection tear down.
 * openedDocuments is shared by the open and close handlers, so each Word document is announced
 * once and then dropped when it closes.
 */
namespace Elvera.AddIn.Connect
{
    #region

    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Subjects;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;

    using Extensibility;

    using Elvera.AddIn.Interfaces;
    using Elvera.AddIn.UI;
    using Elvera.AddIn.UI.Properties;
    using Elvera.AddIn.UI.View;
    using Elvera.AddIn.UI.View.Ribbon;
    using Elvera.Auth;
    using Elvera.Logging;
    using Elvera.Multitasking;

    using JetBrains.Annotations;

    using NLog;


    #endregion

    /// <summary>
    ///     <para>The object for implementing an Add-in.</para>
    /// </summary>
    public partial class Connect : NetOffice.OfficeApi.IRibbonExtensibility, NetOffice.OfficeApi.ICustomTaskPaneConsumer, IDocumentEventsHandler, IDTExtensibility2
    {
        readonly object enabledSync = new object();

        readonly object finishedSync = new object();

        readonly OfficeWindow.ComObjectList openedDocuments = new OfficeWindow.ComObjectList();

        /// <summary>
        /// Yields 500, 200, 100, 50, 25, 10, 5, 3, 1. Enumerable.Reverse is deferred, so the array
        /// is buffered and reversed again each time the sequence is enumerated.
        /// </summary>
        readonly System.Collections.Generic.IEnumerable<int> plusCounterSeries =
            Enumerable.Reverse(new[] { 1, 3, 5, 10, 25, 50, 100, 200, 500 });

        readonly CancellationTokenSource shutdownCancellation = new CancellationTokenSource();

        /// <summary>
        /// Starts true. It is volatile so that a write on one thread is seen by host callbacks on
        /// other threads without taking a lock.
        /// </summary>
        volatile bool enabled = true;

        Stopwatch startingElveraButtonShowTime = new Stopwatch();

        /// <summary>
        /// Builds a ribbon group holding a single large toggle button. Its label, image, enabled,
        /// pressed and supertip states are pulled from the GetEnableToggleButton* callbacks each
        /// time the ribbon asks. A click calls EnableToggleButtonClick with the new state and the
        /// openElveraTabWhenEnabled flag captured from this call.
        /// </summary>
        [PublicAPI]
        XmlRibbonGroup CreateEnableButtonGroup(
            XmlRibbonIdGenerator id,
            string label,
            string keyTip = null,
            bool openElveraTabWhenEnabled = false)
        {
            // The group id is drawn before the button's id, so the two ids come from consecutive
            // NextId calls in that order; reordering the calls swaps which id each element gets.
            var groupId = id.NextId();
            var groupLabel = label;
            var controls = new IXmlRibbonControl[]
                               {
                                   new XmlRibbonToggleButton(
                                       id: id.NextId(),
                                       onToggleAction: (_, r, st) =>
                                       EnableToggleButtonClick(r, st, openElveraTabWhenEnabled),
                                       getLabel:
                                           (_, r) =>
                                       GetEnableToggleButtonLabel(r),
                                       getImage:
                                           (_, r) =>
                                       GetEnableToggleButtonImage(r),
                                       getEnabled:
                                           (_, r) =>
                                       GetEnableToggleButtonEnabled(r),
                                       getPressed:
                                           (_, r) =>
                                       GetEnableToggleButtonPressed(r),
                                       size: XmlRibbonButtonSize.Large,
                                       showImage: true,
                                       keyTip: keyTip,
                                       getSupertip:
                                           (_, r) =>
                                       GetEnableToggleButtonSupertip(r),
                                       showLabel: true)
                               };
            // Visibility is evaluated lazily through GetSettingsGroupVisible with false, so the
            // whole group can be hidden without rebuilding the XML.
            return new XmlRibbonGroup(groupId, groupLabel, controls, (_, r) => GetSettingsGroupVisible(r, false));
        }

        /// <summary>
        /// This Outlook variant differs from CreateEnableButtonGroup only in its click handler and
        /// label callback. The image, enabled, pressed and supertip callbacks are shared with the
        /// Word group, and it has no option to open a tab when enabled.
        /// </summary>
        XmlRibbonGroup CreateOutlookEnableButtonGroup(XmlRibbonIdGenerator id, string label, string keyTip = null)
        {
            var groupId = id.NextId();
            var groupLabel = label;
            var controls = new IXmlRibbonControl[]
                               {
                                   new XmlRibbonToggleButton(
                                       id: id.NextId(),
                                       onToggleAction: (_, r, st) => this.OutlookEnableToggleButtonClick(r, st),
                                       getLabel:
                                           (_, r) =>
                                       GetOutlookEnableToggleButtonLabel(r),
                                       getImage:
                                           (_, r) =>
                                       GetEnableToggleButtonImage(r),
                                       getEnabled:
                                           (_, r) =>
                                       GetEnableToggleButtonEnabled(r),
                                       getPressed:
                                           (_, r) =>
                                       GetEnableToggleButtonPressed(r),
                                       size: XmlRibbonButtonSize.Large,
                                       showImage: true,
                                       keyTip: keyTip,
                                       getSupertip:
                                           (_, r) =>
                                       GetEnableToggleButtonSupertip(r),
                                       showLabel: true)
                               };
            return new XmlRibbonGroup(groupId, groupLabel, controls, (_, r) => GetSettingsGroupVisible(r, false));
        }

        /// <summary>
        /// This handler and the Ribbon*Handler methods below are the entry points named in the
        /// ribbon XML. Each one forwards to the matching Handle* method on xmlRibbon.Value.
        /// </summary>
        public void RibbonOnToggleActionHandler(NetOffice.OfficeApi.IRibbonControl arg1, bool arg2) =>
            this.xmlRibbon.Value.HandleOnToggleAction(arg1, arg2);

        /// <summary>
        /// A null result is mapped to false, so the built-in Office command still runs unless the
        /// handler explicitly returns true to cancel it.
        /// </summary>
        public void RibbonOnCommandToggleActionHandler(NetOffice.OfficeApi.IRibbonControl arg1, bool newState, ref bool cancelDefault)
        {
            cancelDefault = this.xmlRibbon.Value.HandleOnCommandToggleAction(arg1, newState) ?? false;
        }

        public void RibbonOnCommandActionHandler(NetOffice.OfficeApi.IRibbonControl arg1, ref bool cancelDefault)
        {
            cancelDefault = this.xmlRibbon.Value.HandleOnCommandAction(arg1) ?? false;
        }

        /// <summary>
        /// The handler's object result is cast to stdole.Picture for the COM caller; any other type
        /// throws InvalidCastException here.
        /// </summary>
        public stdole.Picture RibbonGetImageHandler(NetOffice.OfficeApi.IRibbonControl arg) =>
            (stdole.Picture)this.xmlRibbon.Value.HandleGetImage(arg);

        public string RibbonGetSupertipHandler(NetOffice.OfficeApi.IRibbonControl arg) =>
            this.xmlRibbon.Value.HandleGetSupertip(arg);

        public bool RibbonGetEnabledHandler(NetOffice.OfficeApi.IRibbonControl arg) =>
            this.xmlRibbon.Value.HandleGetEnabled(arg);

        public bool RibbonGetPressedHandler(NetOffice.OfficeApi.IRibbonControl arg) =>
            this.xmlRibbon.Value.HandleGetPressed(arg);

        public bool RibbonGetVisibleHandler(NetOffice.OfficeApi.IRibbonControl arg) =>
            this.xmlRibbon.Value.HandleGetVisible(arg);

        public void RibbonOnActionHandler(NetOffice.OfficeApi.IRibbonControl obj) => this.xmlRibbon.Value.HandleOnAction(obj);

        public string RibbonGetLabelHandler(NetOffice.OfficeApi.IRibbonControl arg) =>
            this.xmlRibbon.Value.HandleGetLabel(arg);

        public bool RibbonGetShowImageHandler(NetOffice.OfficeApi.IRibbonControl arg) =>
            this.xmlRibbon.Value.HandleGetShowImage(arg);

        /// <summary>
        /// The Word and Outlook load handlers write the same ribbonComponent field, so the field
        /// holds whichever IRibbonUI was loaded most recently.
        /// </summary>
        public void RibbonOnLoadHandlerWordDocument(NetOffice.OfficeApi.IRibbonUI newRibbonUi) =>
            TryAndHaltOnError(
                () => { this.ribbonComponent = newRibbonUi; },
                false);

        public void RibbonOnLoadHandlerOutlookExplorer(NetOffice.OfficeApi.IRibbonUI newRibbonUi) =>
            TryAndHaltOnError(
                () => { this.ribbonComponent = newRibbonUi; },
                false);

        /// <summary>
        /// Also subscribed to NewDocumentEvent, so newly created and opened documents both go
        /// through this path.
        /// </summary>
        public void WordDocumentOpen(NetOffice.WordApi.Document document)
        {
            // Logs the hash code of the underlying COM object so that entries for the same
            // document can be matched across handlers.
            log.DebugMethodEnter($"Document = {document.UnderlyingObject.GetHashCode()}");

            // This method must be executed synchronously.
            // Otherwise it crashes when the Ribbon.AuthenticationStateChanged is executed on the document loaded event.
            // (The HostApplicationEvents.DocumentOpenedSubject.OnNext(doc) method affects ribbon)
            if (this.IgnoreIfDisabled())
            {
                return;
            }

            TryAndHaltOnError(
                () =>
                    {
                        // The Contains check keeps a document from being published twice when more
                        // than one open notification arrives for it.
                        if (!this.openedDocuments.Contains(document))
                        {
                            this.openedDocuments.Add(document);
                            this.hostApplicationEvents.DocumentOpenedSubject.OnNext(document);
                        }
                        else
                        {
                            log.Debug("Document already opened, ignoring.  ActiveDocument = " + document.FullName);
                        }
                    },
                false);

            log.DebugMethodExit();
        }

        /// <summary>
        /// Publishes the document and window together as a Tuple, so subscribers get both from one
        /// notification.
        /// </summary>
        void WordWindowSize(NetOffice.WordApi.Document doc, NetOffice.WordApi.Window wn)
        {
            log.DebugMethodEnter();
            if (this.IgnoreIfDisabled())
            {
                return;
            }

            TryAndHaltOnError(() => { this.hostApplicationEvents.WindowSizeChangedSubject.OnNext(Tuple.Create(doc, wn)); }, false);

            log.DebugMethodExit();
        }

        public void WordDocumentBeforePrint(NetOffice.WordApi.Document doc, ref bool cancel)
        {
        }

        /// <summary>
        /// Failures go straight to Halt with true instead of through TryAndHaltOnError. cancel is
        /// never assigned here, so this handler never suppresses the context menu.
        /// </summary>
        public void WordWindowBeforeRightClick(NetOffice.WordApi.Selection sel, ref bool cancel)
        {
            log.DebugMethodEnter();

            if (this.IgnoreIfDisabled())
            {
                return;
            }

            try
            {
                this.hostApplicationEvents.BeforeRightClickSubject.OnNext(sel);
            }
            catch (Exception ex)
            {
                this.Halt(ex, true);
            }

            log.DebugMethodExit();
        }

        /// <summary>
        /// Removes the document from openedDocuments before publishing BeforeDocumentClosedSubject
        /// and invalidating the ribbon, so subscribers and ribbon callbacks already see the reduced
        /// set.
        /// </summary>
        public void WordDocumentBeforeClose(NetOffice.WordApi.Document doc, ref bool cancel)
        {
            log.DebugMethodEnter();

            if (this.IgnoreIfDisabled())
            {
                return;
            }

            // This method must be executed synchronously.
            // Otherwise it crashes when the Ribbon.AuthenticationStateChanged is executed on the document closed event.
            // (The HostApplicationEvents.DocumentClosedSubject.OnNext(doc) method affects ribbon)
            try
            {
                log.Debug($"Try to remove document from cache. Documents count = {this.openedDocuments.Count}");
                this.openedDocuments.Remove(doc);
                log.Debug($"Document removed from cache. Documents count = {this.openedDocuments.Count}");

                this.hostApplicationEvents.BeforeDocumentClosedSubject.OnNext(doc);
                // Signals ribbonInvalidation so the ribbon state is recomputed without the closed
                // document.
                this.ribbonInvalidation.OnNext(Unit.Default);
            }
            catch (Exception ex)
            {
                log.WarnException($"Failed to remove document from cache. Documents count = {this.openedDocuments.Count}", ex);
                this.CleanupUnusableDocuments();
            }

            log.DebugMethodExit();
        }

        public void WordWindowSelectionChange(NetOffice.WordApi.Selection sel)
        {
            log.DebugMethodEnter();

            if (this.IgnoreIfDisabled())
            {
                return;
            }

            TryAndHaltOnError(
                () =>
                    {
                        this.hostApplicationEvents.WindowSelectionChangedSubject.OnNext(sel);
                    },
                true);

            log.DebugMethodExit();
        }

        /// <summary>
        /// Unlike the other Word handlers, nothing catches exceptions here, so an exception from a
        /// BeforeDocumentSavedSubject subscriber propagates to the event's caller.
        /// </summary>
        public void WordDocumentBeforeSave(NetOffice.WordApi.Document doc, ref bool saveAsUI, ref bool cancel)
        {
            if (this.IgnoreIfDisabled())
            {
                return;
            }

            this.hostApplicationEvents.BeforeDocumentSavedSubject.OnNext(doc);
        }

        /// <summary>
        /// Does nothing when no application is connected. Word and Outlook each get their own
        /// teardown, and any other ApplicationType throws.
        /// </summary>
        void DisconnectFromConnectedApp()
        {
            if (this.connectedApp == null)
            {
                return;
            }

            switch (this.connectedApp.ApplicationType)
            {
                case OfficeApplicationType.Word:
                    this.DisconnectFromWordInstance();
                    break;
                case OfficeApplicationType.Outlook:
                    this.DisconnectFromOutlookInstance();
                    break;
                default:
                    throw new Exception($"Application type {this.connectedApp.ApplicationType} is not handled.");
            }
        }

        /// <summary>
        /// Keeps the Word application and subscribes every handler. DocumentOpenEvent and
        /// NewDocumentEvent both route to WordDocumentOpen.
        /// </summary>
        void ConnectToWordInstance(NetOffice.WordApi.Application applicationInstance)
        {
            this.word = applicationInstance;

            this.word.WindowSelectionChangeEvent += this.WordWindowSelectionChange;
            this.word.DocumentBeforeCloseEvent += this.WordDocumentBeforeClose;
            this.word.WindowBeforeRightClickEvent += this.WordWindowBeforeRightClick;
            this.word.DocumentBeforeSaveEvent += this.WordDocumentBeforeSave;
            this.word.DocumentBeforePrintEvent += this.WordDocumentBeforePrint;
            this.word.WindowSizeEvent += this.WordWindowSize;
            this.word.DocumentOpenEvent += this.WordDocumentOpen;
            this.word.NewDocumentEvent += this.WordDocumentOpen;
        }

        /// <summary>
        /// Removes exactly the handlers added in ConnectToWordInstance. A subscription added there
        /// must also be removed here, or Word keeps a delegate pointing at this instance.
        /// </summary>
        void DisconnectFromWordInstance()
        {
            if (this.word != null)
            {
                this.word.WindowSelectionChangeEvent -= this.WordWindowSelectionChange;
                this.word.DocumentBeforeCloseEvent -= this.WordDocumentBeforeClose;
                this.word.WindowBeforeRightClickEvent -= this.WordWindowBeforeRightClick;
                this.word.DocumentBeforeSaveEvent -= this.WordDocumentBeforeSave;
                this.word.DocumentBeforePrintEvent -= this.WordDocumentBeforePrint;
                this.word.WindowSizeEvent -= this.WordWindowSize;
                this.word.DocumentOpenEvent -= this.WordDocumentOpen;
                this.word.NewDocumentEvent -= this.WordDocumentOpen;
            }
        }

        /// <summary>
        /// The Quit subscription is made only for Outlook 2010 or later, and the inline response
        /// hookup only for Office 2013 or later. A failure in the inline setup is logged and does
        /// not stop the connection.
        /// </summary>
        void ConnectToOutlookInstance(NetOffice.OutlookApi.Application applicationInstance, IOfficeApplicationInfo connectedApp)
        {
            this.outlook = applicationInstance;
            if (connectedApp.IsOutlook && connectedApp.IsOffice2010OrLater)
            {
                connectedApp.AsOutlookApplication.QuitEvent += this.OnConnectionOutlookQuitEvent;
            }

            if (connectedApp.IsOffice2013OrLater)
            {
                try
                {
                    // The raw explorer and its wrapper are kept in fields so that the object
                    // carrying the InlineResponseEvent subscription stays reachable after this
                    // method returns.
                    this.outlookExplorerReplacedObject = this.outlook.ActiveExplorer();
                    this.outlookExplorer = new NetOffice.OutlookApi.Explorer(this.outlookExplorerReplacedObject);
                    this.outlookExplorer.InlineResponseEvent += this.OutlookInlineResponse;
                    GC.KeepAlive(this.outlookExplorerReplacedObject);
                    GC.KeepAlive(this.outlookExplorer);
                }
                catch (Exception ex)
                {
                    log.ErrorException("Couldn't init InlineResponseEvent", ex);
                }
            }
        }

        /// <summary>
        /// Only the inline response subscription is removed, and only when the explorer was
        /// created. An unsubscribe failure is logged rather than thrown.
        /// </summary>
        void DisconnectFromOutlookInstance()
        {
            if (this.outlookExplorer != null)
            {
                try
                {
                    this.outlookExplorer.InlineResponseEvent -= this.OutlookInlineResponse;
                }
                catch (Exception ex)
                {
                    log.ErrorException("Couldn't unsubscribe InlineResponseEvent", ex);
                }
            }
        }

        /// <summary>
        /// The item is cast with as, so an inline response that is not a MailItem is published as
        /// null.
        /// </summary>
        void OutlookInlineResponse(NetOffice.COMObject item)
        {
            using (log.DebugTraceMethod())
            {
                if (this.IgnoreIfDisabled())
                {
                    return;
                }

                TryAndHaltOnError(() => { this.hostApplicationEvents.InlineResponseOpenedSubject.OnNext(item as NetOffice.OutlookApi.MailItem); }, false);
            }
        }

        /// <summary>
        /// Truncates the stopwatch's long milliseconds to int. Because OnConnection stops the
        /// watch, later reads return the same fixed value.
        /// </summary>
        int AddinLoadTime => (int)AddinLoadWatch.ElapsedMilliseconds;

        /// <summary>
        /// Stores the host arguments that later callbacks read, including connectModeInternal,
        /// which GetCustomUI checks. It then stops the load stopwatch and starts initialization;
        /// any exception from Stop is swallowed so it cannot block startup.
        /// </summary>
        void IDTExtensibility2.OnConnection(
            object application,
            ext_ConnectMode connectMode,
            object addInInst,
            ref Array custom)
        {
            using (ThreadUsageTracker.Measure())
            {
                this.applicationInternal = application;
                this.connectModeInternal = connectMode;
                this.addInInstInternal = addInInst;
                // DateTime.Now records local time, not UTC.
                this.onConnectedCompleteDateTime = DateTime.Now;

                try 
                {
                    AddinLoadWatch.Stop();
                } catch {}

                this.StartInitialization();
            }
        }

        /// <summary>
        /// Blocks the host's thread until basic logging is ready, then wraps the factory with a
        /// null parent so task panes can be created later.
        /// </summary>
        void NetOffice.OfficeApi.ICustomTaskPaneConsumer.CTPFactoryAvailable(object ctpFactoryInst)
        {
            if (this.IgnoreIfDisabled())
            {
                return;
            }

            using (ThreadUsageTracker.Measure())
            {
                using (log.DebugTraceMethod())
                {
                    this.basicLoggingInitializationTask.Wait();
                    TryAndHaltOnError(() => { this.taskPaneFactory = new NetOffice.OfficeApi.ICTPFactory((NetOffice.COMObject)null, ctpFactoryInst); }, false);
                }
            }
        }

        /// <summary>
        ///     Called when Word/Word (Microsoft) is loading a custom UI component
        ///     in this context setup Ribbon object after System is fully initialized
        /// </summary>
        /// <param name="ribbonId">identifier of the specific ribbon to be used</param>
        public string GetCustomUI(string ribbonId)
        {
            // An empty string tells the host to load no custom UI for this ribbon id while the
            // add-in is disabled.
            if (this.IgnoreIfDisabled())
            {
                return string.Empty;
            }

            using (ThreadUsageTracker.Measure())
            {
                // An empty array is used only to satisfy the ref parameter of the
                // OnStartupComplete call below.
                Array onStartupCompleteCallParams = new System.Collections.Generic.List<object>().ToArray();

                this.basicLoggingInitializationTask.Wait();
                using (log.DebugTraceMethod(ribbonId))
                {
                    return
                        TryAndHaltOnError(
                            () =>
                                {
                                    // When the add-in was not loaded at host startup,
                                    // OnStartupComplete is invoked here so that initialization is
                                    // still finalized. Its own IsInitialized guard prevents
                                    // running it twice.
                                    if (this.connectModeInternal != ext_ConnectMode.ext_cm_Startup)
                                    {
                                        ((IDTExtensibility2)this).OnStartupComplete(ref onStartupCompleteCallParams);
                                    }

                                    // Result blocks until the ribbon configuration task finishes.
                                    // A fault in that task surfaces as an AggregateException
                                    // inside TryAndHaltOnError.
                                    var ribbonConfigs = this.ribbonConfigInitializationTask.Result;
                                    this.StageComplete(Stage.RibbonMenu);

                                    // Word documents and Outlook compose windows share the
                                    // WordDocument XML, and the Outlook explorer gets its own. Any
                                    // other ribbon id receives an empty string, meaning no custom
                                    // UI.
                                    switch (ribbonId)
                                    {
                                        case "Microsoft.Word.Document":
                                        case "Microsoft.Outlook.Mail.Compose":
                                            return ribbonConfigs[XmlRibbonType.WordDocument];
                                        case "Microsoft.Outlook.Explorer":
                                            return ribbonConfigs[XmlRibbonType.OutlookExplorer];
                                        default:
                                            return string.Empty;
                                    }
                                },
                            () => Resources.ElveraDisabled);
                }
            }
        }

        /// <summary>
        ///     Called after Word has fully loaded. This means it's possible to discover if Add-ins
        ///     are set to load on startup, as they should have be loaded by this point.
        /// </summary>
        void IDTExtensibility2.OnStartupComplete(ref Array custom)
        {
            // Returns early when disabled or already initialized, so repeated calls from the host
            // and from GetCustomUI finalize only once.
            if (this.IgnoreIfDisabled() || this.IsInitialized)
            {
                return;
            }

            using (ThreadUsageTracker.Measure())
            {
                // ContinueWith without options runs FinalizeInitialization once both tasks have
                // completed, whether they succeeded or faulted. The continuation is not awaited,
                // so this method returns immediately.
                Task.WhenAll(this.hostAppInitializationTask, this.mainInitializationTask).ContinueWith(_ => this.FinalizeInitialization());
            }
        }

        /// <summary>
        /// Passes the host's disconnect mode to Cleanup so that teardown can differ by how the
        /// add-in is being unloaded.
        /// </summary>
        void IDTExtensibility2.OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            using (log.DebugTraceMethod(string.Empty, true))
            {
                this.Cleanup(disconnectMode);
            }
        }

        void IDTExtensibility2.OnAddInsUpdate(ref Array custom)
        {
        }

        /// <summary>
        /// On Outlook 2010 or later, both this callback and the Outlook Quit event call Shutdown,
        /// so Shutdown can be reached more than once.
        /// </summary>
        void IDTExtensibility2.OnBeginShutdown(ref Array custom)
        {
            this.Shutdown();
        }

        void OnConnectionOutlookQuitEvent()
        {
            this.Shutdown();
        }
    }
}
