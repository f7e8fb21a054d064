using System;

namespace Elvera.UI.Common.Utils.Commands {
    public class NamedActionCommand : ActionCommand, INamedCommand {
        public NamedActionCommand(string title, Action<object> execute) : base(execute) {
            Title = title;
        }

        public string Title { get; }
    }
}
