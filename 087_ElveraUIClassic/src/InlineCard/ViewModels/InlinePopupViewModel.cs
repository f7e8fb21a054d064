using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
    /// <summary>
    /// A small popup beside the inline card that the user can close.
    /// </summary>
    public class InlinePopupViewModel : ViewModelBase
    {
        private bool _isOpen = true;
        private ICommand _closeCommand;

        public event Event Closed;

        public bool IsOpen
        {
            get => _isOpen;
            set => SetProperty(ref _isOpen, value);
        }

        public ICommand CloseCommand => GetCommand(ref _closeCommand, CloseCommandExecute);

        protected virtual void CloseCommandExecute()
        {
            IsOpen = false;
            Closed?.Invoke();
        }
    }
}
