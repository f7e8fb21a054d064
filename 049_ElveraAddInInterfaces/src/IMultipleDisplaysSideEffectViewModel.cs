/*
 * Side-effect view model whose command, with an object parameter, opens display settings.
 */
namespace Elvera.AddIn.Interfaces
{
    using System.Reactive;
    using ReactiveUI;

    public interface IMultipleDisplaysSideEffectViewModel : ISideEffectViewModel
    {
        ReactiveCommand<object, Unit> OpenDisplaySettings { get; }
    }
}
