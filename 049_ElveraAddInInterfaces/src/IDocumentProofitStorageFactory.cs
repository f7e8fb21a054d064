/*
 * Creates a submitted-date store bound to one Word document.
 */
namespace Elvera.AddIn.Interfaces
{
    using NetOffice.WordApi;

    public interface IDocumentProofitStorageFactory
    {
        IDocumentProofitStorage CreateDocumentProofitStorage(Document document);
    }
}
