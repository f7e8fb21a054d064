using Elvera.Utils;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
    /// <summary>
    /// Interface for extracting application icons as base64 data URIs.
    /// </summary>
    public interface IApplicationIconExtractor
    {
        /// <summary>
        /// Extracts the application icon and returns it as a base64 data URI.
        /// </summary>
        /// <returns>Base64 data URI string or null if extraction fails</returns>
        string ExtractApplicationIconAsDataUrl(IRunningProcessInfo runningProcessInfo);
    }
}
