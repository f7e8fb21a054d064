/*
 * The starting state reacts only to OnStart. It begins an unanimated transition with no slide on
 * the revision view model, if one exists, and hands over to CardState.
 */
using Elvera.UI.Classic.RevisionPopup.Enums;

namespace Elvera.Desktop.Main.Controllers.Assistant.States;

internal class StateInitial : State
{
    private readonly AssistantContext _context;

    public StateInitial(AssistantContext context)
    {
        _context = context;
    }

    public override State OnStart()
    {
        var transitionArgs = _context.CreateTransitionArgs(AnimationType.None, SlideDirection.None);
        _context.RevisionViewModel?.SetTransitionStarted(transitionArgs);

        return new CardState(_context);
    }
}
