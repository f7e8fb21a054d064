/*
 * Returns a new WebView2 on every call, with no setup.
 */
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Desktop.WebView.Move.Utils
{
    public class NoOpWebViewFactory : IGOSWebViewFactory
    {
        public WebView2 MakeWebView()
        {
            return new WebView2();
        }
    }
}
