/*
 * Creates a text extractor for one given Word document.
 */
namespace Elvera.AddIn.Interfaces
{
    using NetOffice.WordApi;

    public interface IDocumentTextExtractorFactory
    {
        IDocumentTextExtractor CreateDocumentTextExtractor(Document document);
    }
}
