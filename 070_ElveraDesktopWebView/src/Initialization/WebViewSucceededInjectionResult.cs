using System;

namespace Elvera.Desktop.WebView.Initialization;

/// <summary>
/// The host holds a ready web view; Release gives it back once the host is done with it.
/// </summary>
public sealed class WebViewSucceededInjectionResult : WebViewInjectionResult
{
    private readonly Action _release;

    public WebViewSucceededInjectionResult(WebViewInfo webViewInfo, Action release)
    {
        WebViewInfo = webViewInfo;
        _release = release;
    }

    public WebViewInfo WebViewInfo { get; }

    public void Release() => _release();
}
