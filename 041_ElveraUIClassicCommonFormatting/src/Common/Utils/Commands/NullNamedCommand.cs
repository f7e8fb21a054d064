using System;

namespace Elvera.UI.Common.Utils.Commands {
    /// <summary>
    /// Stands for a missing button: no title, never executable, does nothing.
    /// </summary>
    public sealed class NullNamedCommand : INamedCommand {
        public static NullNamedCommand Instance { get; } = new NullNamedCommand();

        private NullNamedCommand() { }

        public string Title => string.Empty;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => false;

        public void Execute(object parameter) { }
    }
}
