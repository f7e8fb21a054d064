using System;
using System.Windows.Input;

namespace Elvera.UI.Common.Utils.Commands {
    /// <summary>
    /// A command that always can execute and runs its action.
    /// </summary>
    public class ActionCommand : ICommand {
        private readonly Action<object> _execute;

        public ActionCommand(Action<object> execute) {
            _execute = execute;
        }

        public ActionCommand(Action execute) : this(_ => execute()) { }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter);
    }
}
