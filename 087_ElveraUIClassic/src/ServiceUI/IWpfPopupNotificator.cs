namespace Elvera.UI.Classic.ServiceUI
{
  /// <summary>
  /// Shows a message to the user in a modal popup.
  /// </summary>
  public interface IWpfPopupNotificator
  {
    void ShowMessage(string message, string description);
  }
}
