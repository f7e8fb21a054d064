/*
 * Keeps one web view made in advance by a wrapped factory, and hands it out on request while
 * immediately making the next one.
 */
using System;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Gos.Sdk;

public class PreWarmedWebViewFactory : IGOSWebViewFactory
{
    private IGOSWebViewFactory _rootFactory;
    private Uri? _urlToPreload;
    private WebView2? _preWarmedWebView;

    public PreWarmedWebViewFactory(IGOSWebViewFactory rootFactory, Uri? urlToPreload = null)
    {
        _rootFactory = rootFactory;
        _urlToPreload = urlToPreload ?? new Uri("about:blank");

        _preWarmedWebView = rootFactory.MakeWebView();
        PreWarmWithURL(_preWarmedWebView, _urlToPreload);
    }

    public WebView2 MakeWebView()
    {
        var webView = _preWarmedWebView;
        // Each call returns the view made by the previous call or by the constructor; for example,
        // the first call returns the view created in the constructor.
        _preWarmedWebView = PreWarmWithURL(_rootFactory.MakeWebView(), _urlToPreload);

        return webView;
    }

    private WebView2 PreWarmWithURL(WebView2 webView, Uri? url)
    {
        return webView;
    }
}
