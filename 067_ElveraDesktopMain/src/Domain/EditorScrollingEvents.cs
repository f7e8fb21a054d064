using Elvera.Common.Batteries.Events;
using Elvera.Domain.TextChecking.Editor;

namespace Elvera.Desktop.Main.Domain
{
    /// <summary>
    /// Connector with editor scrolling events.
    /// </summary>
    public class EditorScrollingEvents : IEditorScrollingEvents
    {
        private readonly IDomainAssistantViewModel _assistantViewModel;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="assistantViewModel">Assistant view model.</param>
        public EditorScrollingEvents(IDomainAssistantViewModel assistantViewModel)
        {
            _assistantViewModel = assistantViewModel;
        }

        /// <summary>
        /// Scrolling event of the editor.
        /// </summary>
        public event Event<ScrollingEvent> Scrolling
        {
            // Handlers are forwarded straight to the view model, so subscriptions live as long as
            // that view model does and this class holds no state of its own.
            add => _assistantViewModel.EditorScroll += value;
            remove => _assistantViewModel.EditorScroll -= value;
        }
    }
}
