namespace Elvera.AddIn.Interfaces
{
    using System;

    /// <summary>
    /// Provides base methods to interact with platform specific components.
    /// </summary>
    public interface IPlatformService
    {
        /// <summary>
        /// String and Uri overloads. The Uri one fits IEmotionUrlBuilder output.
        /// </summary>
        void OpenUrlInBrowser(string url);
        void OpenUrlInBrowser(Uri uri);
        void OpenInternetOptions();
    }
}
