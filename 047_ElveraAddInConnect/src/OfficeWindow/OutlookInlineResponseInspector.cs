/*
 * Wraps an Outlook reply or forward being composed inline in an explorer as an office window for
 * the document events handler. The constructor captures the explorer, the first selected mail, the
 * inline Word editor document and its Word application, and subscribes to explorer, Word and mail
 * item events. Each handler forwards selection, right-click, save and close notifications to the
 * handler. Switching to another mail, switching folders, sending, leaving the inline response, or
 * an unusable selection object all go through mailItem_CloseEvent, which unsubscribes before
 * reporting the close. Window geometry is measured from a native text area window found by class
 * name.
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
	public class OutlookInlineResponseInspector : BaseOutlookWindow, IOfficeWindow, IScrollOrPositionChangingOfficeWindow, IDisposable
	{
		private readonly ILoggerEx log = Logging.Logging.GetLogger<OutlookInlineResponseInspector>();
		private readonly NetOffice.WordApi.Application word;
		private readonly NetOffice.OutlookApi.Explorer explorer;
		private readonly IDocumentEventsHandler documentEventsHandlerProcessor;
		/// <summary>
		/// Mail selected in the explorer when this wrapper was created, replaced when the selection
		/// moves to another mail; its CreationTime is what detects that move. Stays null if the
		/// first selected item is not a MailItem or reading the selection failed.
		/// </summary>
		private MailItem mailInFolderSelection;
		private _Explorer explorerInternal;
		/// <summary>
		/// Cached text area handle; zero means not found yet, so TextAreaHwnd searches again on the
		/// next read.
		/// </summary>
		private IntPtr textAreaHwnd;

		public OutlookInlineResponseInspector(_Explorer explorer, PointF dpi, IDocumentEventsHandler documentEventsHandlerProcessor, System.Reactive.Concurrency.IScheduler dispatcherScheduler) : base(dispatcherScheduler)
		{
			Id = IdGenerator.GetNextIdInt();
			this.log.Debug($".ctor '{Id}'");
			Dpi = dpi;

			this.explorerInternal = explorer;
			this.explorer = new NetOffice.OutlookApi.Explorer(explorer);
			try
			{
				// Outlook selections are 1-based, so index 1 is the first item; a failure is only
				// logged and leaves the field null, which turns off the mail-switch check in
				// explorer_SelectionChangeEvent.
				this.mailInFolderSelection = this.explorer.Selection.Count >= 1 ? this.explorer.Selection[1] as MailItem : null;
			}
			catch (Exception e)
			{
				this.log.DebugException("Failed to get first selection: ", e);
			}

			this.explorer.SelectionChangeEvent += this.explorer_SelectionChangeEvent;
			this.explorer.BeforeFolderSwitchEvent += this.explorer_BeforeFolderSwitchEvent;

			this.documentEventsHandlerProcessor = documentEventsHandlerProcessor;
			// The inline editor may not be a Word document; then Document and word stay null and
			// the Word subscriptions are skipped.
			this.Document = this.explorer.ActiveInlineResponseWordEditor as Document;
			this.word = this.Document?.Application;
			if (this.word != null)
			{
				this.word.WindowSelectionChangeEvent += this.word_WindowSelectionChangeEvent;
				this.word.WindowBeforeRightClickEvent += this.word_WindowBeforeRightClickEvent;
				this.word.WindowDeactivateEvent += this.word_WindowDeactivateEvent;
			}

			this.mailItem = this.explorer.ActiveInlineResponse as MailItem;
			if (this.mailItem != null)
			{
				this.mailItem.WriteEvent += this.mailItem_WriteEvent;
				this.mailItem.SendEvent += this.mailItem_SendEvent;
				this.mailItem.CloseEvent += this.mailItem_CloseEvent;
				this.mailItem.BeforeAutoSaveEvent += this.mailItem_BeforeAutoSaveEvent;
			}

			this.InitNativeWindowEvents();
		}

		private void explorer_BeforeFolderSwitchEvent(NetOffice.COMObject NewFolder, ref bool Cancel)
		{
			this.log.Debug("explorer_BeforeFolderSwitchEvent");
			// A folder switch is treated as closing the inline response, and Cancel is passed
			// through, so whatever the handler sets reaches the folder switch.
			this.mailItem_CloseEvent(ref Cancel);
		}

		private void explorer_SelectionChangeEvent()
		{
			this.log.Debug("explorer_SelectionChangeEvent");
			MailItem firstSelection = null;

			try
			{
				if (this.explorer.Selection.Count >= 1)
				{
					firstSelection = this.explorer.Selection[1] as MailItem;
				}
			}
			catch (System.Runtime.InteropServices.InvalidComObjectException e)
			{
				this.log.Debug($"Failed to get first selection: {e}");
				this.log.Debug("COM object is in invalid state. Closing inspector...");
				// The explorer's selection can no longer be used as a COM object, so the inspector
				// is closed with a fresh false cancel flag and the comparison below is skipped.
				bool False = false;
				this.mailItem_CloseEvent(ref False);

				return;
			}
			catch (Exception e)
			{
				this.log.DebugException("Failed to get first selection: ", e);
			}

			// Closes only when both the remembered and the new selection are mails and their
			// creation times differ; re-selecting the same mail or selecting a non-mail item
			// leaves it open. A null mailInFolderSelection keeps this check off, since the field
			// is only reassigned inside this branch.
			if (this.mailInFolderSelection != null && firstSelection != null && firstSelection.CreationTime != this.mailInFolderSelection.CreationTime)
			{
				this.mailInFolderSelection = firstSelection;
				bool False = false;
				this.mailItem_CloseEvent(ref False);
			}
		}

		private void word_WindowBeforeRightClickEvent(Selection sel, ref bool cancel)
		{
			this.log.Debug("word_WindowBeforeRightClickEvent");
			if (this.Document != null)
			{
				this.documentEventsHandlerProcessor.WordWindowBeforeRightClick(sel, ref cancel);
			}
		}

		private void word_WindowSelectionChangeEvent(Selection sel)
		{
			this.log.Debug("word_WindowSelectionChangeEvent");
			if (this.Document != null)
			{
				this.documentEventsHandlerProcessor.WordWindowSelectionChange(sel);
			}
		}

		private void word_WindowDeactivateEvent(Document doc, NetOffice.WordApi.Window wn)
		{
			log.Debug("word_WindowDeactivateEvent");
			// Deactivation alone does not close; only when the explorer no longer has an active
			// inline response.
			if (!this.explorer.IsActiveInlineResponse())
			{
				var false_ = false;
				this.mailItem_CloseEvent(ref false_);
			}
		}

		private void mailItem_BeforeAutoSaveEvent(ref bool cancel)
		{
			this.log.Debug("mailItem_BeforeAutoSaveEvent");
			if (this.Document != null)
			{
				// saveNative starts false and its result is ignored; only cancel flows back to
				// Outlook.
				var saveNative = false;
				this.documentEventsHandlerProcessor.WordDocumentBeforeSave(this.Document, ref saveNative, ref cancel);
			}
		}

		private void mailItem_CloseEvent(ref bool cancel)
		{
			this.log.Debug("mailItem_CloseEvent");

			// Unsubscribing first stops explorer, Word and mail events from re-entering this path
			// while the close is reported.
			this.Unsubscribe();

			if (this.Document != null)
			{
				this.log.Debug($"mailItem_CloseEvent. Document is usable = {this.Document.IsUsable(true)}");
				this.documentEventsHandlerProcessor.WordDocumentBeforeClose(this.Document, ref cancel);
			}
		}

		private void Unsubscribe()
		{
			this.explorer.SelectionChangeEvent -= this.explorer_SelectionChangeEvent;
			this.explorer.BeforeFolderSwitchEvent -= this.explorer_BeforeFolderSwitchEvent;

			if (this.word != null)
			{
				this.word.WindowSelectionChangeEvent -= this.word_WindowSelectionChangeEvent;
				this.word.WindowBeforeRightClickEvent -= this.word_WindowBeforeRightClickEvent;
				this.word.WindowDeactivateEvent -= this.word_WindowDeactivateEvent;
			}

			if (this.mailItem != null)
			{
				this.mailItem.WriteEvent -= this.mailItem_WriteEvent;
				this.mailItem.SendEvent -= this.mailItem_SendEvent;
				this.mailItem.CloseEvent -= this.mailItem_CloseEvent;
				this.mailItem.BeforeAutoSaveEvent -= this.mailItem_BeforeAutoSaveEvent;
			}
		}

		private void mailItem_SendEvent(ref bool cancel)
		{
			this.log.Debug("mailItem_SendEvent");
			// Sending ends the inline composition, so it takes the close path, and a cancel set by
			// the handler can stop the send.
			this.mailItem_CloseEvent(ref cancel);
		}

		private void mailItem_WriteEvent(ref bool cancel)
		{
			this.log.Debug("mailItem_WriteEvent");
			if (this.Document != null)
			{
				var saveNative = false;
				this.documentEventsHandlerProcessor.WordDocumentBeforeSave(this.Document, ref saveNative, ref cancel);
			}
		}

		public int Id { get; }
		public Document Document { get; }
		public string Caption => this.explorer.Caption;
		public object COMObject => this.explorer;
		public bool IsActiveWindowAvailable => false;
		public PointF Dpi { get; }

		/// <summary>
		/// Geometry comes from the text area window's screen rectangle, not from the explorer; each
		/// read queries it again and yields 0 when GetWindowRect fails.
		/// </summary>
		public int Top
		{
			get
			{
				var rect = new WinApiStatics.RECT();
				return WinApiStatics.GetWindowRect(this.TextAreaHwnd, ref rect) ? rect.Top : 0;
			}
		}

		public int Left
		{
			get
			{
				var rect = new WinApiStatics.RECT();
				return WinApiStatics.GetWindowRect(this.TextAreaHwnd, ref rect) ? rect.Left : 0;
			}
		}

		public int Width
		{
			get
			{
				var rect = new WinApiStatics.RECT();
				// For example, Left 100 and Right 740 give a width of 640.
				return WinApiStatics.GetWindowRect(this.TextAreaHwnd, ref rect) ? (rect.Right - rect.Left) : 0;
			}
		}

		public int Height
		{
			get
			{
				var rect = new WinApiStatics.RECT();
				return WinApiStatics.GetWindowRect(this.TextAreaHwnd, ref rect) ? (rect.Bottom - rect.Top) : 0;
			}
		}

		public override IntPtr Hwnd
		{
			get
			{
				// Looks up the top-level window by class name and the explorer caption on every
				// read; when none matches, the miss is logged and IntPtr.Zero is returned.
				var hwnd = WinApiStatics.FindWindowW("rctrl_renwnd32\0", this.Caption);
				if (hwnd == IntPtr.Zero)
				{
					this.log.Error("Failed to find parent window \"" + this.Caption + "\" for inline response");
				}

				return hwnd;
			}
		}

		public override IntPtr TextAreaHwnd
		{
			get
			{
				// Only a non-zero handle is kept, so a failed search is retried on the next read.
				if (this.textAreaHwnd != IntPtr.Zero)
				{
					return this.textAreaHwnd;
				}

				try
				{
					// First finds a child window of the same class inside the explorer window,
					// then searches beneath it for the text window by class name.
					var handle = WinApiStatics.FindWindowEx(this.Hwnd, IntPtr.Zero, "rctrl_renwnd32", null);
					if (handle == IntPtr.Zero)
					{
						this.log.Error($"Failed to find inline response window. e = {WinApiStatics.GetLastWin32Exception()}");
					}

					var textWnd = WinApiStatics.FindChildWindowByClassName(handle, "_WwG", true);
					if (textWnd == IntPtr.Zero)
					{
						this.log.Error("Failed to find TextArea window for Inline response");
					}

					this.textAreaHwnd = textWnd;
				}
				catch (Exception e)
				{
					this.log.ErrorException("Failed to find TextArea window for Inline response", e);
					this.textAreaHwnd = IntPtr.Zero;
				}

				return this.textAreaHwnd;
			}
		}

		public override IntPtr VScrollHwnd
		{
			get
			{
				try
				{
					// Unlike TextAreaHwnd, this is not cached and is searched from the explorer
					// window on every read; any exception yields IntPtr.Zero.
					var handle = WinApiStatics.FindChildWindowByClassName(this.Hwnd, "_WwB", true);
					if (handle == IntPtr.Zero)
					{
						this.log.Error($"Failed to find child window for Inline response. e = {WinApiStatics.GetLastWin32Exception()}");
					}

					var vscroll = handle.FindVerticalScroll();
					if (vscroll == IntPtr.Zero)
					{
						this.log.Error("Failed to find vertical scroll for Inline response");
					}
					return vscroll;
				}
				catch (Exception e)
				{
					this.log.ErrorException("Failed to find VScroll window for Inline reponse", e);
					return IntPtr.Zero;
				}
			}
		}

		public bool IsOutlookInline => true;

		public override string ToString()
		{
			// Expressions are passed instead of values so that Helpers.SerializeOfficeWindow gets
			// each member's path as well as a way to evaluate it on this instance.
			var exps = new Expression<Func<OutlookInlineResponseInspector, object>>[]
			{
				(x) => x.Id,
				(x) => x.explorer.Class,
				(x) => x.explorer.IsDisposed,
				(x) => x.explorer.IsCurrentlyDisposing,
				(x) => x.explorer.Caption,
				(x) => x.explorer.Top,
				(x) => x.explorer.Left,
				(x) => x.explorer.Height,
				(x) => x.explorer.Width
			};

			return Helpers.SerializeOfficeWindow(this, exps);
		}

		public override void Dispose()
		{
			this.log.Debug($"Dispose '{this.Id}'");
			base.Dispose();
			// Unsubscribes here too, since Dispose can run without the close path having run.
			this.Unsubscribe();

			this.explorerInternal = null;
			this.mailItem.ReleaseCOMProxy();
			this.Document.ReleaseCOMProxy();
			this.word.ReleaseCOMProxy();
		}
	}
}
