/*
 * Whether an applet is a UI applet or runs in the background.
 */
namespace Elvera.Desktop.WebView.Move.Registry
{
  public enum GOSAppletKind
  {
    UI,
    Background,
  }
}
