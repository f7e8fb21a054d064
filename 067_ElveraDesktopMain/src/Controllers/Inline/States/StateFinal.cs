namespace Elvera.Desktop.Main.Controllers.Inline.States
{
    /// <summary>
    /// The inline mode ended: every event is ignored.
    /// </summary>
    internal sealed class StateFinal : State
    {
        public override State? OnStop() => null;
    }
}
