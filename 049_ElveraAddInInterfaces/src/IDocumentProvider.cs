/*
 * Returns the Word document currently in use.
 */
namespace Elvera.AddIn.Interfaces
{
    using NetOffice.WordApi;

    public interface IDocumentProvider
    {
        Document GetCurrentDocument();
    }
}
