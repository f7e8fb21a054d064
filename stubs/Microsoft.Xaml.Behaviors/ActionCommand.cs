// Stand-in for Microsoft.Xaml.Behaviors' ActionCommand (the package is not served): a WPF command that
// runs the action it was made with; it can always execute.
using System;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors.Core
{
    public class ActionCommand : ICommand
    {
        private readonly Action action;

        public ActionCommand(Action action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => action();
    }
}
