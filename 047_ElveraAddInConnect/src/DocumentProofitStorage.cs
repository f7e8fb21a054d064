/*
 * Saves and reads a single submission date in a named storage slot of a Word document. Both
 * operations log failures as warnings and never throw. A failed save is dropped, and a failed or
 * empty read yields null.
 */
using System;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.DocumentStorage;
using Elvera.Logging;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// stores data inside the document
    /// </summary>
    public class DocumentProofitStorage : IDocumentProofitStorage
    {
        private const string DocumentProofitVariableName = "Elvera_52__";

        private readonly IDocumentStorage<DocumentProofitData> storage;
        private readonly Document document;
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<DocumentProofitStorage>();

        public DocumentProofitStorage(Document document)
        {
            storage = new DocumentStorage<DocumentProofitData>($"{DocumentProofitVariableName}");
			this.document = document;
        }

        public void SaveProofitSubmittedDate(DateTime submittedDate)
        {
            try
            {
                // Each save writes a whole new record, so only the latest date is kept.
                storage.SetValue(document, new DocumentProofitStorage.DocumentProofitData{SubmittedDate = submittedDate});
            }
            catch (Exception e)
            {
                log.WarnException("Cannot set proofit submitted date", e);
            }
        }

        public DateTime? GetProofitSubmittedDate()
        {
            try
            {
                return storage.GetValue(document)?.SubmittedDate;
            }
            catch (Exception e)
            {
                log.WarnException("Cannot get proofit submitted date", e);
                return null;
            }
        }

        /// <summary>
        /// A private record type whose only field is a non-nullable date, so absence shows as a
        /// missing record rather than a null date.
        /// </summary>
        class DocumentProofitData
        {
            public DateTime SubmittedDate { get; set; }
        }
    }
}
