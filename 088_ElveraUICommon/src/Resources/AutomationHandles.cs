namespace Elvera.UI.Common.Resources
{
    /// <summary>
    /// The automation ids the app's windows give their parts, for UI Automation clients to find
    /// them by.
    /// </summary>
    public static class AutomationHandles
    {
        public static string WebViewUI_ContainerName => "WebViewUIContainer";
    }
}
