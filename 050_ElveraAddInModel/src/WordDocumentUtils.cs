/*
 * Derives a per-document id and loads or saves the document's tracking-session data through an
 * IDocumentStorage. Each method catches exceptions and falls back to a default. Loading increments
 * the stored session id, and saving writes a fresh record built from the given id and session id.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.DocumentStorage;
using Elvera.Batteries;
using Elvera.Logging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Elvera.AddIn.Model
{
    public static class WordDocumentUtils
    {
        private static readonly ILoggerEx Logger = Elvera.Logging.Logging.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only the file name is hashed, not its folder, so same-named files in different folders
        /// share an id. A FullName without a backslash, or any failure, gives the current time as a
        /// UTC file time instead.
        /// </summary>
        public static string GetSafeDocumentIdBasedOnFilePath(NetOffice.WordApi.Document doc)
        {
            var hash = 0L;

            try
            {
                string fullName = doc.FullName;

                string fileName =
                    !string.IsNullOrEmpty(fullName) && fullName.Contains("\\")
                        ? Batteries.Utils.Try(() => Path.GetFileName(fullName), () => null)
                        : null;

                hash = !string.IsNullOrEmpty(fileName) ? fileName.GetHashCode() : DateTime.Now.ToFileTimeUtc();
            }
            catch (Exception)
            {
                hash = DateTime.Now.ToFileTimeUtc();
            }

            // The cast to ulong turns a negative value into a large positive one, so -1 becomes
            // 18446744073709551615.
            return ((ulong) hash).ToString(CultureInfo.InvariantCulture);
        }

        public static DocumentTrackingSessionStorage GetSafeDocumentTrackingSessionStorage(NetOffice.WordApi.Document doc,
            IDocumentStorage<DocumentTrackingSessionStorage> storage,
            Func<Func<DocumentTrackingSessionStorage>, DocumentTrackingSessionStorage> recovery = null)
        {
            // Each load of stored data increments its session id; a document with no stored data
            // gets a fresh record.
            Func<DocumentTrackingSessionStorage> load = () =>
            {
                if (storage.HasStoredData(doc))
                {
                    var stored = storage.GetValue(doc);
                    stored.IncrementSessionId();
                    return stored;
                }

                return DocumentTrackingSessionStorage.Create();
            };

            try
            {
                // recovery receives the load function and returns its chosen result; a null
                // recovery or a null result from it falls back to one direct load.
                var result = recovery?.Invoke(load) ?? load();

                return result;
            }
            catch (Exception e)
            {
                Logger.ErrorException("Can't get document tracking session storage", e);
            }

            // Reached only after an exception, so a failed load still yields a fresh record.
            return DocumentTrackingSessionStorage.Create();
        }

        public static bool SaveDocumentTrackingSessionStorage(NetOffice.WordApi.Document doc,
            IDocumentStorage<DocumentTrackingSessionStorage> storage, string docId, int? docSessionId)
        {
            try
            {
                // Replaces whatever is stored with a new record; false means the write failed and
                // was logged.
                storage.SetValue(doc, DocumentTrackingSessionStorage.Create(docId, docSessionId));
                return true;
            }
            catch (Exception e)
            {
                Logger.ErrorException("Can't save document tracking session storage", e);
            }

            return false;
        }
    }
}
