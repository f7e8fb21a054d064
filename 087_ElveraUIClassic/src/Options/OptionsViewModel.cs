using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.Options
{
    /// <summary>
    /// The options menu of the assistant's header. Its items only raise events; the owner acts on
    /// them.
    /// </summary>
    public class OptionsViewModel : ViewModelBase
    {
        private bool _isOpen;
        private ICommand _quitCommand;
        private ICommand _forceCloseCommand;

        public event Event QuitClicked;

        public bool IsOpen
        {
            get => _isOpen;
            set => SetProperty(ref _isOpen, value);
        }

        /// <summary>
        /// Closes the menu and asks the owner to quit the application.
        /// </summary>
        public ICommand QuitCommand => GetCommand(ref _quitCommand, QuitCommandExecute);

        /// <summary>
        /// Closes the menu without choosing anything, as when the assistant hides.
        /// </summary>
        public ICommand ForceCloseCommand => GetCommand(ref _forceCloseCommand, () => IsOpen = false);

        private void QuitCommandExecute()
        {
            IsOpen = false;
            QuitClicked?.Invoke();
        }
    }
}
