/*
 * Keeps one web view that is already loading a page, so callers get it warm. Each MakeWebView
 * hands out the view prepared earlier, then builds and starts loading its replacement from the
 * wrapped factory. Without a URL it preloads about:blank.
 */
using System;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;

namespace Elvera.Desktop.WebView.Move.Utils
{
    public class PreWarmedWebViewFactory : IGOSWebViewFactory
    {
        public PreWarmedWebViewFactory(IGOSWebViewFactory rootFactory, Uri urlToPreload = null)
        {
            _rootFactory = rootFactory;
            _urlToPreload = urlToPreload ?? new Uri("about:blank");
            _preWarmedWebView = rootFactory.MakeWebView();
            PreWarmWithURL(_preWarmedWebView, _urlToPreload);
        }

        public WebView2 MakeWebView()
        {
            // The first call returns the view made in the constructor.
            var result = _preWarmedWebView;
            _preWarmedWebView = PreWarmWithURL(_rootFactory.MakeWebView(), _urlToPreload);
            return result;
        }

        /// <summary>
        /// Starts loading the URL, so the page is warm when the web view is handed out.
        /// </summary>
        private WebView2 PreWarmWithURL(WebView2 webView, Uri url)
        {
            webView.Source = url;
            return webView;
        }

        private IGOSWebViewFactory _rootFactory;
        private Uri _urlToPreload;
        private WebView2 _preWarmedWebView;
    }
}
