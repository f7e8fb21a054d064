using System;

namespace Elvera.Desktop.WebView.Logging;

/// <summary>Exceptions generated in GOS Framework.</summary>
public static class GOSException
{
    /// <summary>Determines whether an exception was generated in the GOS Framework or the WebView.</summary>
    /// <param name="e">Exception in question.</param>
    /// <returns>Is the exception thrown in Webview.</returns>
    public static bool IsGOSException(Exception e) { return e.StackTrace?.Contains("WebView") ?? false; }
}
