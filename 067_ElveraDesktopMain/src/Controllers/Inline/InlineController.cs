using System.Linq;
using Elvera.Desktop.Main.Controllers.Inline.States;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Common.Views;
using Elvera.Utils.StateMachine;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.Inline
{
    /// <summary>
    /// The inline cards over the attached field: the pointer's moves over the underlines, the
    /// clicks the overlay hands on and the alerts' changes go to the inline state machine, which
    /// opens and closes the cards.
    /// </summary>
    internal sealed class InlineController
    {
        private readonly InlineContext _context;
        private readonly StateMachine<State> _stateMachine;

        public InlineController(InlineContext context)
        {
            _context = context;
            _stateMachine = new StateMachine<State>(context.Dispatcher, context.TaskRunner, new StateFinal());
        }

        public void OnStart()
        {
            _context.FluidWindow.AlertMouseEnter += OnAlertMouseEnter;
            _context.FluidWindow.AlertMouseLeave += OnAlertMouseLeave;
            _context.HighlightsProvider.HighlightsChanged += OnHighlightsChanged;
            _stateMachine.Transition(_ => new StateIdle(_context));
        }

        public void OnStop()
        {
            _context.FluidWindow.AlertMouseEnter -= OnAlertMouseEnter;
            _context.FluidWindow.AlertMouseLeave -= OnAlertMouseLeave;
            _context.HighlightsProvider.HighlightsChanged -= OnHighlightsChanged;
            _stateMachine.Transition(x => x.OnStop());
        }

        /// <summary>
        /// An alert picked through the overlay: the click on its underline, when the underline is
        /// drawn, else as picked elsewhere.
        /// </summary>
        public void OnAlertClicked(RenderableAlert alert) =>
            _context.Dispatcher.InvokeAsync(() =>
            {
                var underline = _context.FluidWindowViewModel.HighlightOverlayViewModel.Groups.OfType<HighlightGroupAlertViewModel>()
                    .FirstOrDefault(group => group.Alert.Id == alert.Id);
                _stateMachine.Transition(x => underline != null ? x.OnAlertMouseClick(underline) : x.OnAlertClicked(alert));
            });

        private void OnAlertMouseEnter(Option<HighlightGroupBaseViewModel> group, IHighlightBoxView box, IHighlightBoxView groupView) =>
            _context.Dispatcher.InvokeAsync(() => _stateMachine.Transition(x => x.OnAlertMouseEnter(group, box, groupView)));

        private void OnAlertMouseLeave(Option<HighlightGroupBaseViewModel> group) =>
            _context.Dispatcher.InvokeAsync(() => _stateMachine.Transition(x => x.OnAlertMouseLeave(group)));

        private void OnHighlightsChanged() =>
            _context.Dispatcher.InvokeAsync(() => _stateMachine.Transition(x => x.OnHighlightsChanged(_context.HighlightsProvider.Highlights)));
    }
}
