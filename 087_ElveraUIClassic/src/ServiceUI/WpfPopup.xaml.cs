using System.Windows;

namespace Elvera.UI.Classic.ServiceUI
{
  /// <summary>
  /// The modal window that shows a popup view model's message; its button runs the view model's
  /// OK command and closes the window.
  /// </summary>
  public partial class WpfPopup
  {
    public WpfPopup()
    {
      InitializeComponent();
    }

    private void OnButtonClick(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
