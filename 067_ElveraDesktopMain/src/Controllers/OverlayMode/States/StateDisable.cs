namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    /// <summary>
    /// The user turned the assistant off for this field: no underlines, no cards, until the G
    /// button turns it on again.
    /// </summary>
    internal class StateDisable : State
    {
        private readonly OverlayModeContext _context;

        public StateDisable(OverlayModeContext context)
        {
            _context = context;
        }

        public override State? OnStateEnter()
        {
            _context.Alerts.HideAllAlerts();
            return null;
        }

        public override State OnGButtonClick() => new StateInline(_context);
    }
}
