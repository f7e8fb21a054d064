using System.Collections.Generic;
using Elvera.Common.Batteries.Events;
using Elvera.Services.CoreApi.Models;

namespace Elvera.Desktop.Main.Snippets
{
    /// <summary>
    /// The team's shared snippets, found by what the user types after the trigger and inserted in
    /// place of it.
    /// </summary>
    public interface ISnippetManager
    {
        /// <summary>
        /// The user typed the trigger at the position (first argument), then the search (second).
        /// </summary>
        event Event<int, string> SnippetTriggered;

        IReadOnlyList<RawSnippet> Find(string searchPattern);

        /// <summary>
        /// Puts the snippet's text in place of the trigger and the search typed after it; false when
        /// the field refused it.
        /// </summary>
        bool Insert(RawSnippet snippet, int triggeringSymbolPosition, string searchPattern);
    }
}
