using System.Windows.Input;

namespace Elvera.UI.Common.Utils.Commands {
    /// <summary>
    /// A command with the title its button shows.
    /// </summary>
    public interface INamedCommand : ICommand {
        string Title { get; }
    }
}
