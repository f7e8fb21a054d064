/*
 * Wraps a separate Outlook inspector window that edits a mail item, for the document events
 * handler. The Word document is read anew from the inspector on each access, and only when the
 * inspector uses the Word editor; otherwise it is null. Word selection and right-click events can
 * come from other documents, so they are forwarded only for this inspector's own document. Mail
 * write and auto-save are reported as before-save, close and send as before-close. Position and
 * size come straight from the inspector, while native handles are found by window class beneath
 * the window located by caption.
 */
using System;
using System.Drawing;
using System.Linq.Expressions;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using NetOffice.OutlookApi;
using NetOffice.OutlookApi.Enums;
using NetOffice.WordApi;
using Document = NetOffice.WordApi.Document;
using Selection = NetOffice.WordApi.Selection;

namespace Elvera.AddIn.Connect.OfficeWindow
{
	public class OutlookInspector : BaseOutlookWindow, IOfficeWindow, IScrollOrPositionChangingOfficeWindow, IDisposable
	{
		private readonly ILoggerEx log = Logging.Logging.GetLogger<OutlookInspector>();
		private readonly NetOffice.OutlookApi.Inspector inspector;
		/// <summary>
		/// Word application of the document at construction; null when there was no Word document,
		/// in which case no Word events are subscribed.
		/// </summary>
		private NetOffice.WordApi.Application hostApplication;
		private readonly IDocumentEventsHandler documentEventsHandlerProcessor;
		private _Inspector inspectorInternal;

		public OutlookInspector(_Inspector inspector, PointF dpi, IDocumentEventsHandler documentEventsHandlerProcessor, System.Reactive.Concurrency.IScheduler dispatcherScheduler) : base(dispatcherScheduler)
		{
			Id = IdGenerator.GetNextIdInt();
			this.log.Debug($".ctor '{Id}'");
			Dpi = dpi;

			this.inspectorInternal = inspector;
			this.inspector = new NetOffice.OutlookApi.Inspector(inspector);
			this.documentEventsHandlerProcessor = documentEventsHandlerProcessor;
			// Document reads this.inspector, so it must run after that field is assigned; earlier,
			// the getter's catch would return null and the Word events would never be subscribed.
			hostApplication = this.Document?.Application;
			if (hostApplication != null)
			{
				hostApplication.WindowSelectionChangeEvent += this.HostApplicationWindowSelectionChangeEvent;
				hostApplication.WindowBeforeRightClickEvent += this.HostApplicationWindowBeforeRightClickEvent;
			}

			// Reads CurrentItem from the raw inspector argument; a non-mail item leaves mailItem
			// null and skips the mail subscriptions.
			this.mailItem = inspector.CurrentItem as MailItem;
			if (this.mailItem != null)
			{
				this.mailItem.WriteEvent += this.mailItem_WriteEvent;
				this.mailItem.SendEvent += this.mailItem_SendEvent;
				this.mailItem.CloseEvent += this.mailItem_CloseEvent;
				this.mailItem.BeforeAutoSaveEvent += this.mailItem_BeforeAutoSaveEvent;
			}

			this.InitNativeWindowEvents();
		}

		void mailItem_BeforeAutoSaveEvent(ref bool Cancel)
		{
			NetOffice.WordApi.Document doc = this.Document;
			if (doc != null)
			{
				var saveNative = false;
				this.documentEventsHandlerProcessor.WordDocumentBeforeSave(doc, ref saveNative, ref Cancel);
			}
		}

		private void HostApplicationWindowBeforeRightClickEvent(Selection Sel, ref bool Cancel)
		{
			// Only selections whose document is this inspector's document are forwarded.
			if (this.IsOwnSelection(Sel))
			{
				this.documentEventsHandlerProcessor.WordWindowBeforeRightClick(Sel, ref Cancel);
			}
		}

		private void HostApplicationWindowSelectionChangeEvent(Selection selection)
		{
			if (this.IsOwnSelection(selection))
			{
				this.documentEventsHandlerProcessor.WordWindowSelectionChange(selection);
			}
		}

		private bool IsOwnSelection(Selection selection)
		{
			NetOffice.WordApi.Document doc = this.Document;
			// EqualsOnServer compares the underlying COM objects rather than the wrapper
			// instances.
			return doc != null && doc.EqualsOnServer(selection?.Document);
		}

		private void mailItem_CloseEvent(ref bool cancel)
		{
			NetOffice.WordApi.Document doc = this.Document;
			if (doc != null)
			{
				this.documentEventsHandlerProcessor.WordDocumentBeforeClose(doc, ref cancel);
			}
		}

		private void mailItem_SendEvent(ref bool cancel)
		{
			NetOffice.WordApi.Document doc = this.Document;
			if (doc != null)
			{
				// Sending is reported as a close of the document, so a cancel set by the handler
				// can stop the send.
				this.documentEventsHandlerProcessor.WordDocumentBeforeClose(doc, ref cancel);
			}
		}

		private void mailItem_WriteEvent(ref bool cancel)
		{
			NetOffice.WordApi.Document doc = this.Document;
			if (doc != null)
			{
				var saveNative = false;
				this.documentEventsHandlerProcessor.WordDocumentBeforeSave(doc, ref saveNative, ref cancel);
			}
		}

		public int Id { get; }
		public Document Document
		{
			get
			{
				try
				{
					// Both checks must pass: the inspector is Word mail and its editor type is
					// Word. Any COM failure is logged at debug level and treated as no document.
					return this.inspector.IsWordMail() && this.inspector.EditorType == OlEditorType.olEditorWord
						? this.inspector.WordEditor as Document
						: null;
				}
				catch (Exception e)
				{
					this.log.DebugException("Couldn't get WordDocument", e);
					return null;
				}
			}
		}

		public string Caption => this.inspector.Caption;
		public object COMObject => this.inspector;
		public bool IsActiveWindowAvailable => false;
		public PointF Dpi { get; }
		/// <summary>
		/// These read the inspector's own geometry through COM, unlike the inline wrapper, which
		/// measures its native text area window.
		/// </summary>
		public int Top => this.inspector.Top;
		public int Left => this.inspector.Left;
		public int Width => this.inspector.Width;
		public int Height => this.inspector.Height;

		public override IntPtr Hwnd
		{
			get
			{
				var hwnd = WinApiStatics.FindWindowW("rctrl_renwnd32\0", this.Caption);
				if (hwnd == IntPtr.Zero)
				{
					this.log.Error("Failed to find parent window \"" + this.Caption + "\" for Outlook");
				}

				return hwnd;
			}
		}

		public override IntPtr TextAreaHwnd
		{
			get
			{
				// Not cached: it is searched beneath Hwnd on every read, and Hwnd itself finds the
				// top-level window by caption again.
				var handle = WinApiStatics.FindChildWindowByClassName(this.Hwnd, "_WwG", false);
				if (handle == IntPtr.Zero)
				{
					this.log.Error("Failed to find parent window for Outlook");
				}

				return handle;
			}
		}

		public override IntPtr VScrollHwnd
		{
			get
			{
				try
				{
					var handle = WinApiStatics.FindChildWindowByClassName(this.Hwnd, "_WwB", false);
					if (handle == IntPtr.Zero)
					{
						this.log.Error("Failed to find child window for Outlook");
					}

					var vscroll = handle.FindVerticalScroll();
					if (vscroll == IntPtr.Zero)
					{
						this.log.Error("Failed to find vertical scroll for Outlook");
					}
					return vscroll;
				}
				catch (Exception e)
				{
					this.log.ErrorException("Failed to find VScrollHwnd for Outlook", e);
					return IntPtr.Zero;
				}
			}
		}

		public bool IsOutlookInline => false;

		public override string ToString()
		{
			var exps = new Expression<Func<OutlookInspector, object>>[]
			{
				(x) => x.Id,
				(x) => x.inspector.Class,
				(x) => x.inspector.IsDisposed,
				(x) => x.inspector.IsCurrentlyDisposing,
				(x) => x.inspector.Caption,
				(x) => x.inspector.Top,
				(x) => x.inspector.Left,
				(x) => x.inspector.Height,
				(x) => x.inspector.Width
			};

			return Helpers.SerializeOfficeWindow(this, exps);
		}

		public override void Dispose()
		{
			this.log.Debug($"Dispose '{this.Id}'");
			base.Dispose();

			if (hostApplication != null)
			{
				hostApplication.WindowSelectionChangeEvent -= this.HostApplicationWindowSelectionChangeEvent;
				hostApplication.WindowBeforeRightClickEvent -= this.HostApplicationWindowBeforeRightClickEvent;
			}

			if (this.mailItem != null)
			{
				this.mailItem.WriteEvent -= this.mailItem_WriteEvent;
				this.mailItem.SendEvent -= this.mailItem_SendEvent;
				this.mailItem.CloseEvent -= this.mailItem_CloseEvent;
				this.mailItem.BeforeAutoSaveEvent -= this.mailItem_BeforeAutoSaveEvent;
			}
			// Only the raw inspector proxy is released here, and the field is cleared after the
			// release.
			this.inspectorInternal.ReleaseCOMProxy();
			this.inspectorInternal = null;
		}
	}
}
