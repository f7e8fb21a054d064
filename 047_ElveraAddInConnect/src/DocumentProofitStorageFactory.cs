/*
 * Wraps the given Word document in a new DocumentProofitStorage on each call; nothing is cached.
 */
using Elvera.AddIn.Interfaces;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
    public class DocumentProofitStorageFactory : IDocumentProofitStorageFactory
    {
        public IDocumentProofitStorage CreateDocumentProofitStorage(Document document)
            => new DocumentProofitStorage(document);
    }
}
