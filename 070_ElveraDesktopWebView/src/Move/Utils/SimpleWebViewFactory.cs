/*
 * Returns a fresh, unconfigured WebView2 on every call.
 */
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Desktop.WebView.Move.Utils
{
    public class SimpleWebViewFactory: IGOSWebViewFactory
    {
        public WebView2 MakeWebView()
        {
            return new WebView2();
        }
    }
}
