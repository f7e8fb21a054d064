namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    /// <summary>
    /// The assistant's panel was closed by the page it stood over (its revision assistant went
    /// away): the panel stays folded into the G button, which opens it again.
    /// </summary>
    internal class StateAssistantInkwell : State
    {
        private readonly OverlayModeContext _context;

        public StateAssistantInkwell(OverlayModeContext context)
        {
            _context = context;
        }

        public override State OnGButtonClick() => AssistantStateFactory.CreateStateAssistant(_context);

        public override State OnAssistantHide() => new StateInline(_context);

        public override State OnDisableAssistantButtonClick() => new StateDisable(_context);
    }
}
