/*
 * Shows a message and description in a WPF popup as a modal dialog that blocks the caller until it
 * closes.
 */
namespace Elvera.UI.Classic.ServiceUI
{
  public class WpfPopupNotificator : IWpfPopupNotificator
  {
    public void ShowMessage(string message, string description)
    {
        new WpfPopup
        {
            DataContext = new MessagePopupViewModel(message, description)
        }.ShowDialog();
    }
  }
}
