using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Desktop.Main.Controllers.Inline;
using Elvera.Domain.Models.Suggestions;

namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    /// <summary>
    /// The overlay's resting mode: the field's alerts are underlined, the G button shows their
    /// count, and a hovered or clicked underline opens its inline card. The inline cards have a
    /// state machine of their own, which lives as long as this state.
    /// </summary>
    internal class StateInline : State
    {
        private readonly OverlayModeContext _context;
        private InlineController? _inlineController;

        public StateInline(OverlayModeContext context)
        {
            _context = context;
        }

        public override State? OnStateEnter()
        {
            _context.Alerts.ShowAllAlerts();
            _inlineController = new InlineController(_context.CreateInlineContext());
            _inlineController.OnStart();
            return null;
        }

        public override void OnStateLeave()
        {
            _inlineController?.OnStop();
        }

        public override State OnGButtonClick() => AssistantStateFactory.CreateStateAssistant(_context);

        /// <summary>
        /// The G button showing a tone opens the assistant on the tone card.
        /// </summary>
        public override State OnEmotionButtonClick() => StateAssistant.CreateAssistantWithEmotionCardOpened(_context);

        public override State OnDisableAssistantButtonClick() => new StateDisable(_context);

        /// <summary>
        /// A click on an underline opens the alert's inline card; the overlay stays inline.
        /// </summary>
        public override State? OnAlertClicked(RenderableAlert alert)
        {
            _inlineController?.OnAlertClicked(alert);
            return null;
        }

        public override State OnSnippetTrigger(int triggeringSymbolPosition, string searchPattern) =>
            new StateSnippet(_context, triggeringSymbolPosition, searchPattern);

        public override State OnCheetahButtonClick()
        {
            var cheetahEntryPoint = CheetahModeHelper.GetExpectedCheetahMode(
                _context.ActiveCheckingContext.CurrentText.Value,
                _context.ActiveCheckingContext.HaveAdditionalTextContext,
                _context.ActiveCheckingContext.CurrentSelection);
            return AssistantStateFactory.CreateStateCheetah(_context, cheetahEntryPoint);
        }
    }
}
