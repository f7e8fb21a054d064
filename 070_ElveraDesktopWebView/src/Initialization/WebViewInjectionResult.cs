namespace Elvera.Desktop.WebView.Initialization;

/// <summary>
/// How handing a web view to its host ended; only WebViewSucceededInjectionResult gives a web view
/// to use.
/// </summary>
public abstract class WebViewInjectionResult
{
}
