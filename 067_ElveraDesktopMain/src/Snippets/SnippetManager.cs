using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Services.CoreApi.CheckingService;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Models;

namespace Elvera.Desktop.Main.Snippets
{
    /// <summary>
    /// The snippets the field's checking session received, asked for once the session has checked
    /// the field's text, and the trigger they name followed in what the user types.
    /// </summary>
    public sealed class SnippetManager : ISnippetManager, IDisposable
    {
        private readonly IEditFieldController _editField;
        private readonly ICapiSession _session;
        private readonly ISnippetServiceProvider _snippetService;
        private IReadOnlyList<RawSnippet> _snippets = new RawSnippet[0];
        private char _trigger;
        private string _text;
        private bool _searching;
        private bool _listAsked;

        public SnippetManager(IEditFieldController editField, ICapiSession session, ISnippetServiceProvider snippetService)
        {
            _editField = editField;
            _session = session;
            _snippetService = snippetService;
            _text = editField.Text.CurrentText.Value;
            _session.TextCheckFinished += OnTextCheckFinished;
            _editField.Text.TextChanged += OnTextChanged;
        }

        public event Event<int, string> SnippetTriggered;

        /// <summary>
        /// The list and its trigger; none while the team's snippets are off.
        /// </summary>
        public void OnSnippetsReceived(RawSnippets snippets)
        {
            var enabled = snippets?.IsEnabled == true && snippets.Snippets != null;
            _snippets = enabled ? snippets.Snippets : new List<RawSnippet>();
            _trigger = enabled ? snippets.UserShortcuts.SnippetsTrigger : '\0';
        }

        public IReadOnlyList<RawSnippet> Find(string searchPattern) =>
            _snippets.Where(snippet => snippet.Name?.IndexOf(searchPattern ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToList();

        public bool Insert(RawSnippet snippet, int triggeringSymbolPosition, string searchPattern)
        {
            var range = new Range(triggeringSymbolPosition, triggeringSymbolPosition + 1 + (searchPattern?.Length ?? 0));
            if (!_editField.Replace(range, snippet.Content ?? ""))
            {
                return false;
            }

            _snippetService.FeedbackService.Iter(feedback => feedback.SnippetAccepted(snippet.Id));
            return true;
        }

        public void Dispose()
        {
            _session.TextCheckFinished -= OnTextCheckFinished;
            _editField.Text.TextChanged -= OnTextChanged;
        }

        private void OnTextCheckFinished(bool foreign)
        {
            if (!_listAsked)
            {
                _listAsked = true;
                _session.RequestSnippets();
            }
        }

        /// <summary>
        /// Where the user typed, the trigger at a word's start and the search after it. A white space
        /// typed right after a search ends it: the search with it finds nothing.
        /// </summary>
        private void OnTextChanged(VersionableText changed)
        {
            var before = _text;
            var text = _text = changed.Value;
            if (_trigger == '\0')
            {
                return;
            }

            var end = EndOfChange(before, text);
            var start = end - 1;
            if (_searching && start >= 0 && char.IsWhiteSpace(text[start]))
            {
                start--;
            }

            while (start >= 0 && text[start] != _trigger && !char.IsWhiteSpace(text[start]))
            {
                start--;
            }

            _searching = start >= 0 && text[start] == _trigger && (start == 0 || char.IsWhiteSpace(text[start - 1]));
            if (_searching)
            {
                SnippetTriggered?.Invoke(start, text.Substring(start + 1, end - start - 1));
            }
        }

        /// <summary>
        /// The end of what changed from before to after: the text after it is the same in both.
        /// </summary>
        private static int EndOfChange(string before, string after)
        {
            var prefix = 0;
            while (prefix < before.Length && prefix < after.Length && before[prefix] == after[prefix])
            {
                prefix++;
            }

            var suffix = 0;
            while (suffix < before.Length - prefix && suffix < after.Length - prefix
                   && before[before.Length - 1 - suffix] == after[after.Length - 1 - suffix])
            {
                suffix++;
            }

            return after.Length - suffix;
        }
    }
}
