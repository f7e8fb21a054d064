using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.Services.CoreApi.Models;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.Snippets
{
    /// <summary>
    /// The snippets that match what the user typed after the trigger; picking one inserts it.
    /// </summary>
    public class SnippetsViewModel : ViewModelBase
    {
        private ICommand _selectCommand;

        public SnippetsViewModel(IReadOnlyList<RawSnippet> snippets)
        {
            Snippets = snippets;
        }

        public event Event<RawSnippet> SnippetSelected;

        public IReadOnlyList<RawSnippet> Snippets { get; }

        public ICommand SelectCommand => GetCommand(ref _selectCommand, parameter =>
        {
            if (parameter is RawSnippet snippet)
            {
                SnippetSelected?.Invoke(snippet);
            }
        });
    }
}
