namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Reactive;
    using NetOffice.WordApi;

    /// <summary>
    /// Event streams for one child instance. Print and save carry Unit here, not a Document as in
    /// IHostApplicationEvents.
    /// </summary>
    public interface IChildInstanceEvents
    {
        IObservable<Unit> BeforeDocumentPrinted { get; }
        IObservable<Unit> BeforeDocumentSaved { get; }
        /// <summary>
        /// Carries both the Document and the Window that was resized.
        /// </summary>
        IObservable<Tuple<Document, Window>> WindowSizeChanged { get; }

        // Reactive semantic has some conflicts with original semantic.
        // When we use this event we want get last selection or throw exceptions.
        // But reactive semantic work in opposite way!
        // If we use BufferUntilCompleted for this event we will get all events in opposite order.
        // Important to know: if we will get missed signale = thath means selection has been lost.
        IObservable<Selection> WindowSelectionChanged { get; }
    }
}
