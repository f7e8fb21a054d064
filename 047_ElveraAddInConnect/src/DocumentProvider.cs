/*
 * Wraps the Word document passed in at construction and returns that same instance on every call.
 */
using System;
using Elvera.AddIn.Interfaces;
using LanguageExt;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
    public class DocumentProvider : IDocumentProvider
    {
        private readonly Document document;

        public DocumentProvider(Option<Document> maybeDocument)
        {
            var initializationError = "Can't get the current document. Make sure the provider is used inside a class which is initialized after a document is opened.";
            // With no document, construction throws, so an existing provider always holds a
            // document and GetCurrentDocument never needs to check for one.
            document = maybeDocument.IfNone(() => throw new InvalidOperationException(initializationError));
        }

        public Document GetCurrentDocument() =>
            document;
    }
}
