using System.Windows.Controls;

namespace Elvera.UI.Common.CustomControls
{
  /// <summary>
  /// Text input of the cards (the AI writing prompt); callers focus it and read its text.
  /// </summary>
  public class TextBlockWithPlaceHolder : TextBox
  {
  }
}
