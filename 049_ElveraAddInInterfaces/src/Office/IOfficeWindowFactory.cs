/*
 * Resolves add-in windows from a ribbon control context or a Word document, and shuts a document's
 * window down.
 */
using LanguageExt;

namespace Elvera.AddIn.Interfaces.Office
{
    public interface IOfficeWindowFactory
    {
        /// <summary>
        /// Lookups return LanguageExt Try, so failures arrive inside the result rather than being
        /// thrown.
        /// </summary>
        Try<IOfficeWindow> GetOfficeWindowForRibbon(IControlContext controlContext);
        Try<IOfficeWindow> GetOfficeWindowForDocument(NetOffice.WordApi.Document document);
        void ShutdownWindowForDocument(NetOffice.WordApi.Document document);
    }
}
