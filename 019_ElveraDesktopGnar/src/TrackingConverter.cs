namespace Elvera.Desktop.Gnar
{
    public static class TrackingConverter
    {
        /// <summary>
        /// The platform of the session's app and, for a supported browser, which browser it is.
        /// A browser that is not known, or any other app, counts as Chromium when it is built on
        /// Chrome's framework and as Native otherwise.
        /// </summary>
        public static (AppPlatformType, BrowserType) GetAppPlatformType(AppSessionInfo appSessionInfo)
        {
            if (appSessionInfo.IsSupportedBrowser)
            {
                switch (appSessionInfo.Executable?.ToLowerInvariant())
                {
                    case "chrome.exe":
                        return (AppPlatformType.Chrome, BrowserType.Chrome);
                    case "firefox.exe":
                        return (AppPlatformType.Firefox, BrowserType.Firefox);
                    case "msedge.exe":
                    case "microsoftedge.exe":
                    case "microsoftedgecp.exe":
                        return (AppPlatformType.Edge, BrowserType.Edge);
                }
            }

            return appSessionInfo.FrameworkId == "Chrome"
                ? (AppPlatformType.Chromium, BrowserType.Unknown)
                : (AppPlatformType.Native, BrowserType.Unknown);
        }
    }
}
