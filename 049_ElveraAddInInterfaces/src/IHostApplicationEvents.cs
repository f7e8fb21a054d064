namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Reactive;
    using Batteries;
    using NetOffice.WordApi;
    using Selection = NetOffice.WordApi.Selection;
    using NetOffice.OutlookApi;

    /// <summary>
    /// Host-wide event streams. Each one carries the Document, Window or selection it refers to.
    /// </summary>
    public interface IHostApplicationEvents
    {
        /// <summary>
        /// Observable, so consumers can follow changes to host info instead of reading it once.
        /// </summary>
        IObservableProperty<IOfficeApplicationInfo> Host { get; }

        IObservable<Document> DocumentOpened { get; }
        IObservable<NetOffice.OfficeApi.IRibbonControl> Activated { get; } // using plain windows forms events, because it connected with ribbon controls of two types: word and outlook
        IObservable<NetOffice.OfficeApi.IRibbonControl> Deactivated { get; }
        IObservable<Tuple<Document, Window>> WindowSizeChanged { get; }
        IObservable<Document> BeforeDocumentPrinted { get; }
        IObservable<Document> BeforeDocumentSaved { get; }
        IObservable<Selection> BeforeRightClick { get; }
        /// <summary>
        /// Last per-document event before close, so per-document state can be released here.
        /// </summary>
        IObservable<Document> BeforeDocumentClosed { get; }

        // Reactive semantic has some conflicts with original semantic.
        // When we use this event we want get last selection or throw exceptions.
        // But reactive semantic work in opposite way!
        // If we use BufferUntilCompleted for this event we will get all events in opposite order.
        // Important to know: if we will get missed signale = thath means selection has been lost.
        IObservable<Selection> WindowSelectionChanged { get; }

        /// <summary>
        /// Carries the activated Window together with its Document.
        /// </summary>
        IObservable<Tuple<Document, Window>> WindowActivated { get; }

        /// <summary>
        /// Outlook only: an inline reply, given as a MailItem.
        /// </summary>
        IObservable<MailItem> InlineResponseOpened { get; }
    }
}
