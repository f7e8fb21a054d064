using Elvera.Client.WebUI;
using UIAutomationClient;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
    /// <summary>
    /// Interface for UI automation element application context providers.
    /// Allows validation of element validity and creation of corresponding application context extractors.
    /// </summary>
    public interface IElementApplicationContextProvider
    {
        /// <summary>
        /// Checks if the element can provide extractable application context.
        /// </summary>
        bool IsContextExtractable();

        /// <summary>
        /// Gets the normalized UI automation element (e.g., browser window for WebElement).
        /// </summary>
        IUIAutomationElement GetNormalizedElement();

        /// <summary>
        /// Gets the unique application context identifier.
        /// </summary>
        string GetApplicationContextId();

        /// <summary>
        /// Creates an application context extractor using the provided serializer.
        /// </summary>
        IApplicationContextExtractor GetApplicationContextExtractor(IApplicationContextSerializer serializer);
    }
}
