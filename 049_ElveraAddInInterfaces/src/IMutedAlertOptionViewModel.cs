/*
 * One row in a muted-alerts list, with its name, description, alert count, muted flag and commands
 * to mute or unmute it.
 */
namespace Elvera.AddIn.Interfaces
{
    using System.Reactive;
    using ReactiveUI;

    public interface IMutedAlertOptionViewModel
    {
        string Name { get; }
        string Description { get; }
        int AlertCount { get; }
        bool IsMuted { get; set; }
        ReactiveCommand MuteAlert { get; }
        ReactiveCommand UnMuteAlert { get; }
    }
}
