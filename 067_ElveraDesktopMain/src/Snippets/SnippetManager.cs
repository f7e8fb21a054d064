using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Data;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Models;

namespace Elvera.Desktop.Main.Snippets
{
    /// <summary>
    /// The snippets the field's checking session received, asked for when the field is attached.
    /// </summary>
    public sealed class SnippetManager : ISnippetManager
    {
        private readonly IEditFieldController _editField;
        private readonly ICapiSession _session;
        private IReadOnlyList<RawSnippet> _snippets = new RawSnippet[0];

        public SnippetManager(IEditFieldController editField, ICapiSession session)
        {
            _editField = editField;
            _session = session;
        }

        public void OnSnippetsReceived(RawSnippets snippets) =>
            _snippets = snippets?.IsEnabled == true && snippets.Snippets != null ? snippets.Snippets : new List<RawSnippet>();

        public IReadOnlyList<RawSnippet> Find(string searchPattern) =>
            _snippets.Where(snippet => snippet.Name?.IndexOf(searchPattern ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToList();

        public bool Insert(RawSnippet snippet, int triggeringSymbolPosition, string searchPattern)
        {
            var range = new Range(triggeringSymbolPosition, triggeringSymbolPosition + 1 + (searchPattern?.Length ?? 0));
            if (!_editField.Replace(range, snippet.Content ?? ""))
            {
                return false;
            }

            _session.SendSnippetAccepted(snippet.Id);
            return true;
        }
    }
}
