/*
 * Reasons a GOS web view reports an error; zero means none.
 */
namespace Elvera.Desktop.WebView.Move.Container.Webview
{
  public enum GOSWebViewErrorReason
  {
    None = 0,
    NavigationBlocked = 1,
    Unknown = 2,
  }
}
