/*
 * Wraps an Outlook inspector as an office window, and exposes its Word document through the
 * Document property when the mail editor is Word. The constructor adds the wrapper to the caller's
 * cache and subscribes to Word window events and to the mail item's save, send and close events.
 * It then reports the open document. Each event handler rereads Document and calls the shared
 * document events handler only when a document exists, passing Cancel by reference so that handler
 * can stop the Outlook action.
 */
using System;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;
using NetOffice.WordApi;
using _Document = NetOffice.WordApi._Document;
using Application = NetOffice.WordApi.Application;
using Document = NetOffice.WordApi.Document;
using Selection = NetOffice.WordApi.Selection;

namespace Elvera.AddIn.Connect
{
    public class OutlookInspector : IOfficeWindow
    {
        private readonly ILoggerEx log = Logging.Logging.GetLogger<OutlookInspector>();
        private readonly Inspector inspector;
        /// <summary>
        /// The field is static and holds the Word application last seen; every inspector with a
        /// Word document subscribes its own handlers to it.
        /// </summary>
        private static Application word;
        private readonly MailItem mailItem;
        private readonly IDocumentEventsHandler documentEventsHandlerProcessor;

        public OutlookInspector(
            _Inspector inspector,
            IDocumentEventsHandler documentEventsHandlerProcessor,
            Action<IOfficeWindow> addToCache
        )
        {
            this.inspector = new Inspector(inspector);
            this.documentEventsHandlerProcessor = documentEventsHandlerProcessor;

            // Registration comes before any event hookup, so the cache holds this wrapper even if
            // a later constructor step throws.
            addToCache(this);

            // Document is null for non-Word editors; the cast keeps null, so application stays
            // null and the Word subscriptions are skipped.
            Application application = ((_Document)Document)?.Application;
            // Selection and right-click events fire for every Word window, so each handler passes
            // them on only for this inspector's Word document.
            if (application != null)
            {
                word = application;
                word.WindowSelectionChangeEvent += word_WindowSelectionChangeEvent;
                word.WindowBeforeRightClickEvent += word_WindowBeforeRightClickEvent;
            }

            // Reads the item from the raw inspector argument; an item that is not a mail item
            // gives null and gets no mail handlers.
            mailItem = inspector.CurrentItem as MailItem;
            if (mailItem != null)
            {
                mailItem.WriteEvent += mailItem_WriteEvent;
                mailItem.SendEvent += mailItem_SendEvent;
                mailItem.CloseEvent += mailItem_CloseEvent;
                mailItem.BeforeAutoSaveEvent += mailItem_BeforeAutoSaveEvent;
            }

            Document document = Document;
            if (document != null)
            {
                documentEventsHandlerProcessor.WordDocumentOpen(document);
            }
        }

        private void mailItem_BeforeAutoSaveEvent(ref bool Cancel)
        {
            Document document = Document;
            if (document != null)
            {
                // Autosave is forwarded as an ordinary save: saveAsUi starts false and its
                // returned value is discarded, so only Cancel reaches Outlook.
                bool saveAsUi = false;
                documentEventsHandlerProcessor.WordDocumentBeforeSave(document, ref saveAsUi, ref Cancel);
            }
        }

        private void word_WindowBeforeRightClickEvent(Selection Sel, ref bool Cancel)
        {
            if (IsOwnSelection(Sel))
            {
                documentEventsHandlerProcessor.WordWindowBeforeRightClick(Sel, ref Cancel);
            }
        }

        private void word_WindowSelectionChangeEvent(Selection Sel)
        {
            if (IsOwnSelection(Sel))
            {
                documentEventsHandlerProcessor.WordWindowSelectionChange(Sel);
            }
        }

        private bool IsOwnSelection(Selection sel)
        {
            Document document = Document;
            // Compares the underlying COM objects by reference, not the wrapper objects; a missing
            // document or selection document gives false.
            return document != null && sel?.Document != null &&
                   ReferenceEquals(sel.Document.UnderlyingObject, document.UnderlyingObject);
        }

        private void mailItem_CloseEvent(ref bool Cancel)
        {
            Document document = Document;
            if (document != null)
            {
                documentEventsHandlerProcessor.WordDocumentBeforeClose(document, ref Cancel);
            }
        }

        /// <summary>
        /// Sending is reported to the handler as a before-close, so that handler can cancel the
        /// send through Cancel.
        /// </summary>
        private void mailItem_SendEvent(ref bool Cancel)
        {
            Document document = Document;
            if (document != null)
            {
                documentEventsHandlerProcessor.WordDocumentBeforeClose(document, ref Cancel);
            }
        }

        private void mailItem_WriteEvent(ref bool Cancel)
        {
            Document document = Document;
            if (document != null)
            {
                bool saveAsUi = false;
                documentEventsHandlerProcessor.WordDocumentBeforeSave(document, ref saveAsUi, ref Cancel);
            }
        }

        /// <summary>
        /// Hash code of the underlying inspector COM object; WordWindow derives its Id the same
        /// way.
        /// </summary>
        public int Id => ((NetOffice.COMObject)inspector).UnderlyingObject.GetHashCode();

        public Document Document
        {
            get
            {
                try
                {
                    // A document is returned only when the inspector is Word mail and its editor
                    // type is Word; otherwise, or when the cast fails, the result is null.
                    return inspector.IsWordMail() && inspector.EditorType == OlEditorType.olEditorWord ? inspector.WordEditor as Document : null;
                }
                catch (Exception ex)
                {
                    // Any failure while reading the inspector is logged at debug level and treated
                    // as no document.
                    log.DebugException("Couldn't get WordDocument", ex);
                    return null;
                }
            }
        }

        public string Caption => inspector.Caption;

        public object COMObject => inspector;

        public bool IsActiveWindowAvailable => false;

        public int Left => inspector.Left;

        public int Width => (int)inspector.Width;

        /// <summary>
        /// Looks up a top-level window by class name and the inspector's current caption, so the
        /// result follows caption changes.
        /// </summary>
        public IntPtr Hwnd => WinApi.FindWindow("rctrl_renwnd32\0", Caption);

        public IntPtr TextAreaHwnd => WinApi.FindChildWindowByClassName(Hwnd, "_WwG");

        public IntPtr VScrollHwnd
        {
            get
            {
                try
                {
                    // Finds the child window of class _WwB, then inside it the NUIScrollbar window
                    // titled Vertical; any exception gives IntPtr.Zero instead.
                    return WinApi.FindWindowEx(WinApi.FindChildWindowByClassName(Hwnd, "_WwB"), new IntPtr(0),
                        "NUIScrollbar", "Vertical");
                }
                catch
                {
                    return IntPtr.Zero;
                }
            }
        }
    }
}
