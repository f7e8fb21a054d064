/*
 * Follows one streamed generation request by filtering shared chunk and result streams down to its
 * own id. Chunks build up into a running preview string, and matching results are held as an
 * optional value. Both properties go into one composite, so Dispose disposes them together.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Elvera.Common.Reactive;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;
using LanguageExt;

namespace Elvera.Domain.TextChecking.Cheetah.Models
{
    public class GenerateTextRequest : IDisposable
    {
        private readonly CompositeDisposable _subs = new CompositeDisposable();

        public GenerateTextRequest(string prompt, int requestId, IObservable<GenerateTextChunk> chunkStream,
            IObservable<GenerateTextResult> resultStream)
        {
            Prompt = prompt;
            Id = requestId;
            // Scan appends each matching chunk to the text so far, e.g. chunks "Hel" then "lo"
            // give "Hel", then "Hello".
            TextPreview = chunkStream
                .Where(chunk => chunk.Id == requestId)
                .Scan(string.Empty, (acc, chunk) => acc + chunk.Chunk)
                .AsDisposableProperty();

            // Wrapping each match in Some separates a received result from having none.
            Result = resultStream.Where(result => result.Id == requestId).Select(Option<GenerateTextResult>.Some)
                .AsDisposableProperty();

            _subs.Add(TextPreview);
            _subs.Add(Result);
        }

        public IObservableProperty<string> TextPreview { get; }
        public IObservableProperty<Option<GenerateTextResult>> Result { get; }
        public string Prompt { get; }
        public int Id { get; }

        public void Dispose()
        {
            _subs.Dispose();
        }

        public string GetInsertionText()
        {
            // Gives the first insert operation's text, null if the result has no insert, or an
            // empty string while no result is held.
            return Result.Value.Match(result =>
                result.Result.Operations.FirstOrDefault(x => x.Type == QuillOperationType.Insert)?.Text, () => string.Empty);
        }
    }
}
