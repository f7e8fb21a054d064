/*
 * Whether an applet is activated globally or per edit session.
 */
namespace Elvera.Desktop.WebView.Move.Registry
{
  public enum GOSAppletActivation
  {
    Global,
    EditSession,
  }
}
