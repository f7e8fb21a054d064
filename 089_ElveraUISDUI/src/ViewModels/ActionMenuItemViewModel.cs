using System.Windows.Input;

namespace Elvera.UI.SDUI.ViewModels
{
    /// <summary>
    /// A drop-down menu entry that runs its command.
    /// </summary>
    public class ActionMenuItemViewModel
    {
        public ActionMenuItemViewModel(string title, ICommand command)
        {
            Title = title;
            Command = command;
        }

        public string Title { get; }

        public ICommand Command { get; }
    }
}
