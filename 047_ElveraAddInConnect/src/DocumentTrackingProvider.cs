/*
 * Holds the tracking client for the current document, given at construction, and returns that same
 * client on every GetTracking call.
 */
using System;
using LanguageExt;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Connect
{
    public class DocumentTrackingProvider : IDocumentTrackingProvider
    {
        private IDocumentSpecificTrackingClient childTracking;

        public DocumentTrackingProvider(Option<IDocumentSpecificTrackingClient> childTracking)
        {
            var initializationError = "Can't get tracking client for the current document. Make sure the provider is used inside a class which is initialized after a document is opened.";
            // Unwraps the option at construction and throws when no client is given, so the
            // provider can only be created after a document exists.
            this.childTracking = childTracking.IfNone(() => throw new InvalidOperationException(initializationError));
        }

        public IDocumentSpecificTrackingClient GetTracking() =>
            childTracking;
    }
}
