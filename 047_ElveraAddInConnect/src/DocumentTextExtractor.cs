using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Reactive.Disposables;
using System.Windows.Threading;
using Elvera.AddIn.Interfaces;
using LanguageExt;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// Reads a document's text on Office's thread: for the idle check (up to a length, without the
    /// quoted mail that a reply carries), the word count and a copy for a proofreading order.
    /// </summary>
    public class DocumentTextExtractor : IDocumentTextExtractor
    {
        private static readonly Regex Word = new Regex(@"\S+", RegexOptions.Compiled);

        private readonly Document underlyingDocument;
        private readonly Dispatcher applicationCurrentDispatcher;

        public DocumentTextExtractor(Document underlyingDocument, Dispatcher applicationCurrentDispatcher)
        {
            this.underlyingDocument = underlyingDocument;
            this.applicationCurrentDispatcher = applicationCurrentDispatcher;
        }

        public Task<string> GetDocumentText(int lengthLimit, Option<CensoredTextSearchType> censoredTextSearchType)
        {
            return OnOfficeThread(() =>
            {
                var text = underlyingDocument.Range().Text ?? string.Empty;
                var end = censoredTextSearchType
                    .Bind(type => CensoredTextUtils.FindCensoredTextStart(underlyingDocument.Paragraphs, type))
                    .IfNone(text.Length);
                return text.Substring(0, Math.Min(Math.Min(end, text.Length), lengthLimit));
            });
        }

        public Task<int> GetWordsCount()
        {
            return OnOfficeThread(() => Word.Matches(underlyingDocument.Range().Text ?? string.Empty).Count);
        }

        /// <summary>A copy of the document's text in a file of its own, deleted on disposal.</summary>
        public Task<Tuple<FileInfo, IDisposable>> GetDocumentFile()
        {
            return OnOfficeThread(() =>
            {
                var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
                File.WriteAllText(path, underlyingDocument.Range().Text ?? string.Empty);
                return Tuple.Create(new FileInfo(path), Disposable.Create(() => File.Delete(path)));
            });
        }

        public void Dispose()
        {
        }

        private Task<T> OnOfficeThread<T>(Func<T> read)
        {
            return applicationCurrentDispatcher.InvokeAsync(read).Task;
        }
    }
}
