using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Common.Views;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.Inline.States
{
    /// <summary>
    /// No inline card is open: an underline that is clicked, or the touch typist's hint under the
    /// pointer, opens one.
    /// </summary>
    internal class StateIdle : State
    {
        private readonly InlineContext _context;

        public StateIdle(InlineContext context)
        {
            _context = context;
        }

        public override State? OnStateEnter()
        {
            _context.FluidWindowViewModel.HighlightOverlayViewModel.HighlightedGroup = null;
            return null;
        }

        public override State? OnAlertMouseEnter(Option<HighlightGroupBaseViewModel> hoveredHighlightGroupViewModelOption,
            IHighlightBoxView hoveredHighlightBoxView, IHighlightBoxView hoveredGroupView) =>
            hoveredHighlightGroupViewModelOption.Match(
                group =>
                {
                    _context.FluidWindowViewModel.HighlightOverlayViewModel.HighlightedGroup = group;
                    return group is TouchTypistHintViewModel hint
                        ? new StateTouchTypistHintHovered(_context, hint, hoveredHighlightBoxView, hoveredGroupView, UserInteractionType.Hover)
                        : null;
                },
                () => (State?)null);

        public override State? OnAlertMouseLeave(Option<HighlightGroupBaseViewModel> hoveredHighlightGroupViewModel)
        {
            _context.FluidWindowViewModel.HighlightOverlayViewModel.HighlightedGroup = null;
            return null;
        }

        public override State OnAlertMouseClick(HighlightGroupAlertViewModel hoveredHighlightGroupViewModel) =>
            new StateAlertCard(_context, hoveredHighlightGroupViewModel, UserInteractionType.Click);

        public override State OnAlertClicked(RenderableAlert alert) =>
            new StateAlertCard(_context, new HighlightGroupAlertViewModel(alert, true, false, false, false, false),
                UserInteractionType.Keyboard);
    }
}
