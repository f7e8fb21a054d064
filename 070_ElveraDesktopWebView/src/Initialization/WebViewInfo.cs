namespace Elvera.Desktop.WebView.Initialization;

/// <summary>
/// A web view handed to a host; CanNavigate tells whether the host may load its own page in it.
/// </summary>
public sealed class WebViewInfo
{
    public WebViewInfo(Microsoft.Web.WebView2.Wpf.WebView2 webView, bool canNavigate)
    {
        WebView = webView;
        CanNavigate = canNavigate;
    }

    public Microsoft.Web.WebView2.Wpf.WebView2 WebView { get; }

    public bool CanNavigate { get; }
}
