/*
 * Creates a fresh default WebView2 control on every call.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Gos.Sdk;

public class SimpleWebViewFactory : IGOSWebViewFactory
{
    public WebView2 MakeWebView()
    {
        return new WebView2();
    }
}
