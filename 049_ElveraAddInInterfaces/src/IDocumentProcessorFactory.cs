/*
 * Builds a document processor from an API session, user-type-specific settings, a stream of
 * sidebar dimensions and the current checking settings.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using Elvera.Api.Interfaces;

    public interface IDocumentProcessorFactory
    {
        IDocumentProcessor CreateDocumentProcessor(IApiModel spellcheckingSession,
            IUserTypeSpecificCheckingSettings userTypeSpecificCheckingSettings,
            IObservable<ISidebarDimensions> sidebarDimensions,
            ICheckingSettings checkingSettings);
    }
}
