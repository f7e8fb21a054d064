namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using LanguageExt;
    using NetOffice.WordApi;

    /// <summary>
    /// Disposing the extractor does not remove files from GetDocumentFile. Those come with their
    /// own disposable.
    /// </summary>
    public interface IDocumentTextExtractor : IDisposable
    {
        /// <summary>
        /// lengthLimit caps the returned text, and censoredTextSearchType is optional.
        /// </summary>
        Task<string> GetDocumentText(int lengthLimit, Option<CensoredTextSearchType> censoredTextSearchType);
        Task<int> GetWordsCount();

        /// <summary>
        /// Clones the document including comments.
        /// </summary>
        /// <returns>Tuple where first item is a FileInfo item that references current document and second item is a disposable item to delete saved document after usage.</returns>
        Task<Tuple<FileInfo, IDisposable>> GetDocumentFile();
    }
}
