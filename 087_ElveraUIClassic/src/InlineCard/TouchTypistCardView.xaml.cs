/*
 * Code-behind for the touch-typist card view; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Elvera.UI.Classic.InlineCard
{
  public partial class TouchTypistCardView : UserControl
  {
    public TouchTypistCardView()
    {
      this.InitializeComponent();
    }
  }
}
