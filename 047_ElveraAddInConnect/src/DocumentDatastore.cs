/*
 * Keeps a per-document record, holding a unique id and a session counter, in one named storage
 * slot of a Word document. Reads go through GetOrCreateData, which writes a fresh record with a
 * new GUID and session 0 when the read throws. UpdateData adds a read-modify-write on top of it.
 * The public methods return null when nothing could be read or written.
 */
using Elvera.AddIn.Model.DocumentStorage;
using Elvera.Logging;
using NetOffice.WordApi;
using System;
using System.Runtime.CompilerServices;

namespace Elvera.AddIn.Connect
{
    public class DocumentDatastore
    {
        private const string DataVariableName = "elvera61";

        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<DocumentDatastore>();

        private readonly Document doc;

        private readonly IDocumentStorage<DocumentData> documentStorage;

        public DocumentDatastore(Document doc)
        {
            this.doc = doc;
            documentStorage = new DocumentStorage<DocumentData>(DataVariableName);
        }

        /// <summary>
        /// Returns the updated record. If updateFn or the write throws, it returns the record read
        /// before, which is the same object updateFn was given, so in-place edits show in it even
        /// when the write failed.
        /// </summary>
        private DocumentData UpdateData(Func<DocumentData, DocumentData> updateFn)
        {
            DocumentData prevVal = null;
            try
            {
                prevVal = GetOrCreateData();
                var newVal = updateFn(prevVal);
                documentStorage.SetValue(doc, newVal);
                return newVal;
            }
            catch (Exception ex)
            {
                log.DebugException("Failed to update data", ex);
            }

            return prevVal;
        }

        /// <summary>
        /// A read that throws is answered by writing a new record; null comes back when that write
        /// throws too.
        /// </summary>
        private DocumentData GetOrCreateData()
        {
            try
            {
                return documentStorage.GetValue(doc);
            }
            catch (Exception exception)
            {
                log.DebugException("Failed to read document data", exception);
                try
                {
                    var dataInstance = new DocumentData
                    {
                        DocumentId = Guid.NewGuid().ToString(),
                        SessionId = 0
                    };
                    documentStorage.SetValue(doc, dataInstance);
                    return dataInstance;
                }
                catch (Exception e)
                {
                    log.DebugException("Failed to create document data", e);
                    // Wow, something serious is going on with the document...
                    return null;
                }
            }
        }

        public string GetOrCreateUniqueId()
        {
            return GetOrCreateData()?.DocumentId;
        }

        /// <summary>
        /// The stored counter is incremented in place, so a record created at 0 makes the first
        /// call return 1 and the next return 2.
        /// </summary>
        public int? GetNewSessionId()
        {
            var result = UpdateData(x =>
            {
                if (x != null)
                    x.SessionId++;

                return x;
            });

            return result?.SessionId;
        }

        [Serializable]
        public class DocumentData
        {
            public string DocumentId;
            public int SessionId;
        }
    }
}
