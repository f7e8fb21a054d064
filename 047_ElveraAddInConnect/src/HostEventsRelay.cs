/*
 * Narrows application-wide Word event streams to the one document a child instance owns. An event
 * is kept only if its document compares equal to the stored one. Print and save events lose their
 * payload, window-size events pass through whole, and selection events are matched through the
 * selection's document.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
	public class HostEventsRelay : IChildInstanceEvents
	{
		private readonly IHostApplicationEvents host;
		private readonly Document document;
		private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<HostEventsRelay>();

		public HostEventsRelay(IHostApplicationEvents hostApplicationEvents, Document doc)
		{
			host = hostApplicationEvents;
			document = doc;
		}

		/// <summary>
		/// Comparison errors are logged with both documents' hash, usability, disposal state and
		/// type, and they count as no match.
		/// </summary>
		private bool ThisDocument(Document doc)
		{
            try
            {
                return doc != null && doc.EqualsOnServer(document);
			}
            catch (Exception ex)
            {
                log.ErrorException(
                    $"Document comparison failed. " +
                    $"Source/Target = {doc?.UnderlyingObject.GetHashCode()}/{document?.UnderlyingObject.GetHashCode()}, " +
                    $"Source/Target Usability = {doc?.IsUsable()}/{document?.IsUsable()}, " +
                    $"Source/Target Disposed = {doc == null || doc.IsDisposed || doc.IsCurrentlyDisposing}/" +
                    $"{document == null || document.IsDisposed || document.IsCurrentlyDisposing}, " +
                    $"Source/Target Types = {doc?.GetType()}/{document?.GetType()}.",
					ex);
            }

            return false;
		}

		/// <summary>
		/// Each property builds a new filtered observable on every read, and it subscribes to the
		/// host stream only when it is subscribed to itself.
		/// </summary>
		public IObservable<Unit> BeforeDocumentPrinted => host.BeforeDocumentPrinted.Where(ThisDocument).Select(_ => Unit.Default);
        public IObservable<Unit> BeforeDocumentSaved => host.BeforeDocumentSaved.Where(ThisDocument).Select(_ => Unit.Default);
		public IObservable<Tuple<Document, Window>> WindowSizeChanged => host.WindowSizeChanged.Where(x => ThisDocument(x.Item1));
		public IObservable<Selection> WindowSelectionChanged => host.WindowSelectionChanged.Where(x =>
		{
            try
            {
                // The document wrapper taken from the selection is disposed after the check; the
                // stored document is left untouched.
                using (var doc = x.Document)
                    return doc != null && ThisDocument(doc);
            }
            catch (Exception ex)
            {
                log.DebugException("Failed to compare Selection document", ex);
                return false;
            }
        });
    }
}
