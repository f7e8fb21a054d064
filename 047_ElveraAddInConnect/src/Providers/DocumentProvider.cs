/*
 * Gives access to the Word document that was available when the provider was built.
 */
using System;
using Elvera.AddIn.Interfaces;
using JetBrains.Annotations;
using LanguageExt;
using WordApi = NetOffice.WordApi;

namespace Elvera.AddIn.Connect.Providers
{
    public class DocumentProvider : IDocumentProvider
    {
        [NotNull] private readonly WordApi.Document document;

        public DocumentProvider(Option<WordApi.Document> maybeDocument)
        {
            const string initializationError = "Can't get the current document. Make sure the provider is used inside a class which is initialized after a document is opened.";
            // A missing document makes construction fail with InvalidOperationException, so
            // GetCurrentDocument always returns the same captured document.
            document = maybeDocument.IfNone(() => throw new InvalidOperationException(initializationError));
        }

        public WordApi.Document GetCurrentDocument()
        {
            return document;
        }
    }
}
