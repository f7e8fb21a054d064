/*
 * Factory contract that supplies WPF WebView2 control instances.
 */
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Desktop.WebView.Move.Utils
{
  public interface IGOSWebViewFactory
  {
    WebView2 MakeWebView();
  }
}
