namespace Elvera.Desktop.Main.Controllers.OverlayMode.States
{
    /// <summary>
    /// The field is left: every event, a repeated stop included, is ignored.
    /// </summary>
    internal sealed class StateFinal : State
    {
        public override State? OnStop() => null;
    }
}
