using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.Desktop.Main.UserInterface.Snippets;
using Elvera.Services.CoreApi.Models;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    /// <summary>
    /// The user typed the snippet trigger: the snippets matching what follows it are offered in the
    /// assistant's window, and the one picked replaces the trigger. Without a match, the overlay
    /// goes back inline.
    /// </summary>
    internal class StateSnippet : State
    {
        private readonly OverlayModeContext _context;
        private readonly int _triggeringSymbolPosition;
        private readonly string _searchPattern;
        private SnippetsViewModel? _snippets;

        public StateSnippet(OverlayModeContext context, int triggeringSymbolPosition, string searchPattern)
        {
            _context = context;
            _triggeringSymbolPosition = triggeringSymbolPosition;
            _searchPattern = searchPattern;
        }

        public override State? OnStateEnter()
        {
            var matches = _context.SnippetManager.Find(_searchPattern);
            if (matches.Count == 0)
            {
                return new StateInline(_context);
            }

            _snippets = new SnippetsViewModel(matches);
            _snippets.SnippetSelected += OnSnippetSelected;
            _context.AssistantWindowViewModel.AssistantContent = _snippets;
            _context.AssistantWindowViewModel.ShowAssistantPopup(AssistantPopupType.Default);
            return null;
        }

        public override void OnStateLeave()
        {
            if (_snippets != null)
            {
                _snippets.SnippetSelected -= OnSnippetSelected;
                _context.AssistantWindowViewModel.HideAssistantPopup();
                _context.AssistantWindowViewModel.AssistantContent = null;
            }
        }

        public override State OnAssistantHide() => new StateInline(_context);

        public override State OnGButtonClick() => new StateInline(_context);

        public override State OnSnippetTrigger(int triggeringSymbolPosition, string searchPattern) =>
            new StateSnippet(_context, triggeringSymbolPosition, searchPattern);

        private void OnSnippetSelected(RawSnippet snippet)
        {
            _context.SnippetManager.Insert(snippet, _triggeringSymbolPosition, _searchPattern);
            Transition(x => x.OnAssistantHide());
        }
    }
}
