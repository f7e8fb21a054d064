using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Reactive.Disposables;
using System.Windows.Threading;
using Elvera.AddIn.Interfaces;
using LanguageExt;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// Reads a document on Office's thread: its text for the idle check (up to a length, without the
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

        /// <summary>
        /// A copy of the document with its comments, which Word saves as a document file of its own
        /// (the whole story exported as a fragment), deleted on disposal.
        /// </summary>
        public Task<Tuple<FileInfo, IDisposable>> GetDocumentFile()
        {
            return OnOfficeThread(() =>
            {
                var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".docx");
                underlyingDocument.Range().ExportFragment(path, WdSaveFormat.wdFormatDocumentDefault);
                return Tuple.Create(new FileInfo(path), Disposable.Create(() => File.Delete(path)));
            });
        }

        public void Dispose()
        {
        }

        private Task<T> OnOfficeThread<T>(Func<T> read)
        {
            var result = new TaskCompletionSource<T>();
            applicationCurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    result.SetResult(read());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            }));
            return result.Task;
        }
    }
}
