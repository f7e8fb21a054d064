/*
 * Holds the tracking client for the current document, captured once at construction.
 */
using System;
using Elvera.AddIn.Interfaces;
using JetBrains.Annotations;
using LanguageExt;

namespace Elvera.AddIn.Connect.Providers
{
    public class DocumentTrackingProvider : IDocumentTrackingProvider
    {
        [NotNull] private IDocumentSpecificTrackingClient childTracking;

        public DocumentTrackingProvider(Option<IDocumentSpecificTrackingClient> childTracking)
        {
            const string initializationError = "Can't get tracking client for the current document. Make sure the provider is used inside a class which is initialized after a document is opened.";
            // With no client, the constructor throws InvalidOperationException, so a constructed
            // provider always returns that one client from GetTracking.
            this.childTracking = childTracking.IfNone(() => throw new InvalidOperationException(initializationError));
        }

        public IDocumentSpecificTrackingClient GetTracking()
        {
            return childTracking;
        }
    }
}
