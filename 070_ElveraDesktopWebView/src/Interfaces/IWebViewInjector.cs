using System;
using System.Threading.Tasks;
using Elvera.Desktop.WebView.Initialization;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Desktop.WebView.Interfaces;

/// <summary>
/// Gives a web view to a control that hosts it.
/// </summary>
public interface IWebViewInjector
{
    /// <summary>
    /// Hands the web view to host, which places it and says whether it did; the result tells
    /// whether the web view is ready for use.
    /// </summary>
    Task<WebViewInjectionResult> Inject(Func<WebView2, bool> host);
}
