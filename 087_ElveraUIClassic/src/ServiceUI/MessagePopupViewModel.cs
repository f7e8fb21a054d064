/*
 * Builds a simple message popup whose title is "Elvera" and whose button reads "Ok". Both the OK
 * and Cancel commands run the same private handler.
 */
using Elvera.Desktop.ServiceUI;
using Microsoft.Xaml.Behaviors.Core;

namespace Elvera.UI.Classic.ServiceUI
{
  class MessagePopupViewModel : BasePopupViewModel
  {
    public MessagePopupViewModel(string message, string description)
        : base("Elvera", message, description, "Ok", default)
    {
      OkCommand = new ActionCommand(ClosePopupCommandExecute);
      CancelCommand = new ActionCommand(ClosePopupCommandExecute);
    }

    private void ClosePopupCommandExecute()
    {
    }
  }
}
