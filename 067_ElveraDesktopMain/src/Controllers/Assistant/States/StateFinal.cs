/*
 * Terminal state: every event returns null, and OnStop is overridden to null so that further stops
 * keep it here.
 */
namespace Elvera.Desktop.Main.Controllers.Assistant.States;

internal class StateFinal : State
{
    public override State? OnStop() => null;
}
